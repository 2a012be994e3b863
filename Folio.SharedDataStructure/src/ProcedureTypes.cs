namespace Folio.SharedDataStructure
{
    /// <summary>Operator codes of the variable operation lines (a line's Integer2).</summary>
    public enum ProcedureTypes
    {
        VARIABLE_ASSIGN = 1,
        VARIABLE_ADD,
        VARIABLE_MINUS,
        VARIABLE_TIMES,
        VARIABLE_DIVIDE,
        MODULO,
        INT_DIVIDE,
        REMAINDER,
        BOOLEAN_AND,
        BOOLEAN_OR,
        BOOLEAN_ADD,
        BOOLEAN_MINUS,
        BOOLEAN_MODULO,
        BOOLEAN_INT_DIVIDE,
    }

    public class VariableTypes
    {
        /// <summary>Operand type codes of the variable operation lines (VARIABLE: by name).</summary>
        public enum VTYPES
        {
            VARIABLE = 1,
            BOOLEAN,
            INT,
            LINT,
            UInt32,
            UInt64,
            FLOAT,
            SINGLE,
            DOUBLE,
            DECIMAL,
        }
    }
}
