/*
 * Applies a binary operator, named by its symbol or keyword, to two values after converting both
 * to bool, and returns the result as a bool. The operands are dynamic, so each operator is
 * resolved at runtime on the converted bool values.
 */
using System;
using Folio.SharedDataStructure;

namespace Core;

public partial class BaseCore : BaseCoreCtlr
{
    public bool BooleanComparison(dynamic leftValueDynamic, dynamic rightValueDynamic, string MathOperationOnBoolean)
    {
        // Stays false when the operator string matches no case, so an unknown or differently cased
        // operator such as "xor" yields false rather than an error.
        bool lBooleanIsValid = false;

        // Convert.ToBoolean accepts "true" or "false" text regardless of case and treats any
        // nonzero number as true; any other text throws FormatException before a comparison runs.
        leftValueDynamic = Convert.ToBoolean(leftValueDynamic);
        rightValueDynamic = Convert.ToBoolean(rightValueDynamic);

        switch (MathOperationOnBoolean)
        {
            case "==":
                if (leftValueDynamic == rightValueDynamic)
                {
                    lBooleanIsValid = true;
                }
                break;
            case "!=":
                if (leftValueDynamic != rightValueDynamic)
                {
                    lBooleanIsValid = true;
                }
                break;
            case "<":
                // Boolean.CompareTo orders false before true, so "<" with false on the left and
                // true on the right gets a negative result and returns true.
                if (((bool)leftValueDynamic).CompareTo((bool)rightValueDynamic) < 0)
                {
                    lBooleanIsValid = true;
                }
                break;
            case ">":
                if (((bool)leftValueDynamic).CompareTo((bool)rightValueDynamic) > 0)
                {
                    lBooleanIsValid = true;
                }
                break;
            case "<=":
                if (((bool)leftValueDynamic).CompareTo((bool)rightValueDynamic) <= 0)
                {
                    lBooleanIsValid = true;
                }
                break;
            case ">=":
                if (((bool)leftValueDynamic).CompareTo((bool)rightValueDynamic) >= 0)
                {
                    lBooleanIsValid = true;
                }
                break;
            case "||":
                // Both operands are already converted values, so short-circuiting skips no
                // conversion work here.
                if (leftValueDynamic || rightValueDynamic)
                {
                    lBooleanIsValid = true;
                }
                break;
            case "&&":
                if (leftValueDynamic && rightValueDynamic)
                {
                    lBooleanIsValid = true;
                }
                break;
            case "NOT":
                lBooleanIsValid = leftValueDynamic != rightValueDynamic;
                break;
            case "XOR":
                lBooleanIsValid = leftValueDynamic ^ rightValueDynamic;
                break;
            case "NAND":
                lBooleanIsValid = !(leftValueDynamic && rightValueDynamic);
                break;
            case "NOR":
                lBooleanIsValid = !(leftValueDynamic || rightValueDynamic);
                break;
        }

        return lBooleanIsValid;
    }
}
