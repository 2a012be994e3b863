using System;

namespace Folio.Win.View
{
    public static class ConvertVariables
    {
        /// <summary>
        /// Applies the operator chosen for a variable operation to its two values: "+", "-", "*",
        /// "/", "%" (modulo: the result takes the sign of second), "div" (division rounded down)
        /// and "rem" (remainder: the result takes the sign of first).
        /// </summary>
        public static double evaluateOperations(double first, double second, string operation)
        {
            switch (operation)
            {
                case "+": return first + second;
                case "-": return first - second;
                case "*": return first * second;
                case "/": return first / second;
                case "%": return first - second * Math.Floor(first / second);
                case "div": return Math.Floor(first / second);
                case "rem": return first % second;
                default: throw new ArgumentException("Unknown operation: " + operation, nameof(operation));
            }
        }
    }
}
