/*
 * Runs arithmetic and boolean steps on named app variables and includes a few standalone helpers.
 * Each arithmetic operand comes either from literal text or from a lookup in
 * SharedDataStructures.AppVariablesList for the published app. The procedure code becomes an
 * operator string in the shared static variableOperatorSelected, which
 * ConvertVariables.evaluateOperations then reads. The result is converted to the target data type
 * and written back through FolioSql: a new variable is added when none matches by name, app and
 * type code, and the existing one is updated otherwise. The boolean step returns its result
 * instead of storing it.
 */
using System;
using System.Linq;
using System.IO;
using Folio.SharedDataStructure;
using Folio.Win;
namespace Core
{
    public partial class BaseCore: BaseCoreCtlr
    {
        /// <summary>
        /// Static, so one dragging timer is shared by every BaseCore instance.
        /// </summary>
        public static MouseDraggingTimer DraggingTimer = new MouseDraggingTimer();
        public static string officialIPAddress = "";
        public static int maxMacSpecificID = 0;
        public static string  pickedFile = "";
        public static string ipAddress = null ;
        public static int webAppType = 0;
        public static int onResizeValue = 0;
        public static bool stopLoading = false;
        public static bool fromLogOut = false;
        /// <summary>
        /// leftValueQ and rightValueQ are type codes for operands whose text is in string2 and
        /// string3, integer2 is the operator code, and the result is stored in variableNames as
        /// dataType. A named operand is expected to exist in the list with the matching type code,
        /// because the value is read straight off the FirstOrDefault result and a missing entry
        /// throws NullReferenceException.
        /// </summary>
        public void setFloatMathOperation2(int leftValueQ, int rightValueQ, string variableNames, int currentAppID, int procedureID, int procedureLine, string appType, string string2, string string3, int integer2, string dataType)
        {
            string firstValue = "";
            string secondValue = "";
            double firstValueD = 0;
            double secondValueD = 0;
            int thirdValue = 0;
            // Unsigned integer codes are handled as INT, and SINGLE and DECIMAL as DOUBLE, so the
            // lookups below need only four branches. Any other code leaves the operand at 0.
            if (leftValueQ == (int)VariableTypes.VTYPES.UInt64 || leftValueQ == (int)VariableTypes.VTYPES.UInt32)
                leftValueQ = (int)VariableTypes.VTYPES.INT;
            else if(leftValueQ == (int)VariableTypes.VTYPES.SINGLE || leftValueQ == (int)VariableTypes.VTYPES.DECIMAL)
                leftValueQ = (int)VariableTypes.VTYPES.DOUBLE;
            if (rightValueQ == (int)VariableTypes.VTYPES.UInt64 || rightValueQ == (int)VariableTypes.VTYPES.UInt32)
                rightValueQ = (int)VariableTypes.VTYPES.INT;
            else if(rightValueQ == (int)VariableTypes.VTYPES.SINGLE || rightValueQ == (int)VariableTypes.VTYPES.DECIMAL)
                rightValueQ = (int)VariableTypes.VTYPES.DOUBLE;
            if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.FLOAT)){
                firstValueD = (Convert.ToDouble(string2));
            }
            else if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.INT))
            {
                // Named INT operands are matched by name, type code 1 and publishedApID, and the
                // first match's IntegerValue is widened to double.
                firstValueD = (Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2 && x.VariableTypeInteger == 1
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.LINT))
            {
                // LINT operands are looked up with type code 1, the same code used for INT
                // variables, and their IntegerValue, a long, is read from that match.
                firstValueD = (Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2 && x.VariableTypeInteger == 1
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.DOUBLE))
            {
                // DOUBLE operands use type code 3 and read DoubleValue instead of IntegerValue.
                firstValueD = (Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2 && x.VariableTypeInteger == 3
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).DoubleValue);
            }
            // The right operand is read from string3 the same way as the left one.
            if (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.FLOAT))
            {
                secondValueD = (Convert.ToDouble(string3));
            }
            else if (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.INT))
            {
                secondValueD = (Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3 && x.VariableTypeInteger == 1 
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.LINT))
            {
                secondValueD = (Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3 && x.VariableTypeInteger == 1
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.DOUBLE))
            {
                secondValueD = (Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3 && x.VariableTypeInteger == 3
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).DoubleValue);
            }
            thirdValue = integer2;
            string variableName = variableNames;
            // The chosen symbol goes into the shared static variableOperatorSelected, which is the
            // third argument of the evaluation below. An operator code that matches none of these
            // branches leaves whatever symbol an earlier call stored.
            if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_TIMES))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "*";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_DIVIDE))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "/";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_ADD))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "+";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_MINUS))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "-";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.MODULO))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "%";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.INT_DIVIDE))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "div";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.REMAINDER))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "rem";
            }
            // For example, operands 7 and 2 with the VARIABLE_DIVIDE code are passed as 7.0, 2.0
            // and "/".
            double dr = Folio.Win.View.ConvertVariables.evaluateOperations(firstValueD, secondValueD, Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected);
            int VarListCount = 0;
            int VariableTypeInteger = 1;
            dynamic vValue = 0;
            // The dataType comparisons are case-sensitive, so only "Integer" and "double" match.
            // Any other string keeps type code 1 and the value 0.
            if (dataType == "Integer")
            {
                VariableTypeInteger = 1;
                // Convert.ToInt32 rounds to the nearest integer, with ties going to the even one:
                // 3.5 becomes 4 and 2.5 becomes 2. Results outside the Int32 range throw
                // OverflowException here, with no fallback to long.
                vValue = Convert.ToInt32(dr);
            }
            else if (dataType == "double")
            {
                VariableTypeInteger = 3;
                vValue = Convert.ToDouble(dr);
            }
            // Existence is checked by name, published app and type code together. The same name
            // stored under another type code counts as absent and leads to an add.
            VarListCount = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.Count(x => x.VariableName == variableName
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID && x.VariableTypeInteger == VariableTypeInteger);
            if (VarListCount == 0)
            {
                // A new entry takes the currentAppID and appType passed in, while the existence
                // check and the update use publishedApID.
                Folio.SharedDataStructure.FolioSql.AddToAppVariables(currentAppID, appType, Folio.SharedDataStructure.SharedDataStructures.appVersion,
                    variableName, dataType,  vValue, Folio.SharedDataStructure.SharedDataStructures.user_id);
            }
            else
            {
                Folio.SharedDataStructure.FolioSql.UpdateToAppVariable(variableName, vValue, Folio.SharedDataStructure.SharedDataStructures.publishedApID,
      variableType: VariableTypeInteger);
            }
        }
        /// <summary>
        /// Follows the same convert-and-store path as setFloatMathOperation2, except that the
        /// operands already arrive as doubles and new entries use publishedApID and the shared
        /// appType.
        /// </summary>
        public void mathOperation_integer(double firstValue, double secondValue, int thirdValue, string dataType, string variableName)
            
        {//thirdValue is the operator
            
            double dr = 0;
            // VARIABLE_ASSIGN skips evaluation, stores firstValue as it is and ignores
            // secondValue.
            if (!thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_ASSIGN))
            {
                if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_TIMES))
                {
                    Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "*";
                }
                else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_DIVIDE))
                {
                    Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "/";
                }
                else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_ADD))
                {
                    Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "+";
                }
                else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.VARIABLE_MINUS))
                {
                    Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "-";
                }
                else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.MODULO))
                {
                    Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "%";
                }
                else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.INT_DIVIDE))
                {
                    Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "div";
                }
                else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.REMAINDER))
                {
                    Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "rem";
                }

                dr = Folio.Win.View.ConvertVariables.evaluateOperations(firstValue, secondValue, Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected);
            }
            else {
                dr = firstValue;
            }
            int VarListCount = 0;
            int VariableTypeInteger = 1;
            
            dynamic vValue = 0;
            if (dataType == "Integer")
            {
                VariableTypeInteger = 1;
                // If dr is outside the Int32 range, Convert.ToInt32 throws OverflowException and
                // the catch retries as Int64. So 3e9 is stored as the long 3000000000, and because
                // vValue is dynamic the add or update call receives an int or a long to match.
                // NaN, or a value beyond the Int64 range, still throws from inside the catch.
                try
                {
                    vValue = Convert.ToInt32(dr);
                }
                catch
                {
                    vValue = Convert.ToInt64(dr);
                }
              
            }
            else if (dataType == "double")
            {
                VariableTypeInteger = 3;
                vValue = Convert.ToDouble(dr);
            }
            // Same existence check as in setFloatMathOperation2: name, published app and type code
            // must all match for an update.
            VarListCount = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.Count(x => x.VariableName == variableName
                && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID && x.VariableTypeInteger == VariableTypeInteger);
            if (VarListCount == 0)
            {
                Folio.SharedDataStructure.FolioSql.AddToAppVariables(Folio.SharedDataStructure.SharedDataStructures.publishedApID, Folio.SharedDataStructure.SharedDataStructures.appType,
                    Folio.SharedDataStructure.SharedDataStructures.appVersion, variableName, dataType, vValue, Folio.SharedDataStructure.SharedDataStructures.user_id);
            }
            else
            {
                Folio.SharedDataStructure.FolioSql.UpdateToAppVariable(variableName, vValue, Folio.SharedDataStructure.SharedDataStructures.publishedApID, variableType: VariableTypeInteger);
            }
        }
        /// <summary>
        /// Evaluates AND or OR over two boolean operands and returns the result without writing any
        /// variable. Each operand is either a BOOLEAN literal or a VARIABLE looked up with type
        /// code 5. Operand kinds outside the four listed pairs leave both operands false and
        /// thirdValue at 0.
        /// </summary>
        public bool setMathOperationBoolean(int leftValueQ, int rightValueQ, string variableNames, int currentAppID, int procedureID, int procedureLine, string appType, string string2, string string3, int integer2, string dataType)
        {
            string firstValueS = "";
            string secondValueS = "";
            bool? firstValueB = false;
            bool? secondValueB = false;
            int thirdValue = 0;
            if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.BOOLEAN) && (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.BOOLEAN)))
            {
                // Convert.ToBoolean(string) accepts "True" or "false" in any letter case, ignores
                // surrounding whitespace, returns false for null and throws FormatException for
                // any other text.
                firstValueB = Convert.ToBoolean(string2);
                secondValueB = Convert.ToBoolean(string3);
                thirdValue = integer2;
            }
            else if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.VARIABLE) && (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.VARIABLE)))
            {
                firstValueS = string2;
                secondValueS = string3;

                thirdValue = integer2;
                // When both operands are variables, the lookups are scoped to publishedApID.
                firstValueB = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == firstValueS && x.VariableTypeInteger == 5
                    && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).BooleanValue;
                secondValueB = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == secondValueS && x.VariableTypeInteger == 5
                    && x.AppID == Folio.SharedDataStructure.SharedDataStructures.publishedApID).BooleanValue;
            }
            else if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.VARIABLE) && (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.BOOLEAN)))
            {
                firstValueS = (string2);
                secondValueS = (string3);
                thirdValue = integer2;
                // When the left operand is a variable and the right a literal, the lookup uses
                // currentAppID instead. For "Coding" apps it also requires CodingUserID to equal
                // the current user_id, so entries of other users are not matched.
                if (appType == "Coding")
                    firstValueB = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == firstValueS && x.CodingUserID == Folio.SharedDataStructure.SharedDataStructures.user_id && x.VariableTypeInteger == 5&&x.AppID==currentAppID).BooleanValue;
                else
                firstValueB = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == firstValueS && x.VariableTypeInteger == 5&&x.AppID==currentAppID).BooleanValue;
                // Passing the bool? to Convert.ToBoolean boxes it, so a null BooleanValue becomes
                // false.
                firstValueB = Convert.ToBoolean(firstValueB);
                secondValueB = Convert.ToBoolean(secondValueS);
            }
            else if (leftValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.BOOLEAN) && (rightValueQ.Equals((int)Folio.SharedDataStructure.VariableTypes.VTYPES.VARIABLE)))
            {
                firstValueS = (string2);
                secondValueS = (string3);
                thirdValue = integer2;
                firstValueB = Convert.ToBoolean(firstValueS);
                // When the left operand is a literal and the right a variable, the right one is
                // matched by name, type code 5 and currentAppID.
                secondValueB = Folio.SharedDataStructure.SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == secondValueS && x.VariableTypeInteger == 5&&x.AppID==currentAppID).BooleanValue;
                              
            }
             
            string variableName = variableNames;
            bool FinalBooleanValue = false;
            if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.BOOLEAN_AND))
            {
                // The nullable & and | operators follow three-valued logic, and comparing with
                // true turns an unknown result into false. So null & true gives null, stored as
                // false, while null | true gives true.
                FinalBooleanValue = (firstValueB & secondValueB) == true;
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.BOOLEAN_OR))
            {
                FinalBooleanValue = (firstValueB | secondValueB)==true;
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.BOOLEAN_ADD))
            {
                // For this and the following operator codes only the shared operator string is
                // set, and FinalBooleanValue keeps its initial false.
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "+";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.BOOLEAN_MINUS))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "-";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.BOOLEAN_MODULO))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "%";
            }
            else if (thirdValue.Equals((int)Folio.SharedDataStructure.ProcedureTypes.BOOLEAN_INT_DIVIDE))
            {
                Folio.SharedDataStructure.SharedDataStructures.variableOperatorSelected = "div";
            }
           
            return FinalBooleanValue;
        }

        private static int frameNumber = 0;
        /// <summary>
        /// Windows Forms timers, created once when the class is initialized and shared by all
        /// instances. They raise Tick on the thread that runs the message loop.
        /// </summary>
        private static System.Windows.Forms.Timer ClickAnimationTimer = new System.Windows.Forms.Timer();
        private static System.Windows.Forms.Timer MoveLeftAnimationTimer = new System.Windows.Forms.Timer();
        private static System.Windows.Forms.Timer MoveRightAnimationTimer = new System.Windows.Forms.Timer();
        public static int ifLoadPLine = 0;
        public static int launchAppIDGlobal = 0;
        public static int appNamePosition = 0;      
        private static bool isRunning = false;
        private static readonly object LockObject = new object();
        
        public static string selectedTag = "";
        public static string selectedFileName = "";
        public static int timerCount = 0;
        public static string VersionName = "0.2.8";
        public static int ifDesktopBuilt = 0;
        public static int WindowsAppVersion = 20;
        public static int DraggingTimerTimeout = 0;
        private void StartNamedPipeServer()
        {
            InitializeNamedPipeServer();
        }

        /// <summary>
        /// Drops everything up to and including the first comma, so a data URI such as
        /// "data:image/png;base64,QUJD" becomes "QUJD" before decoding. Text without a comma is
        /// decoded whole. A null argument throws when Contains is called, and text that is not
        /// valid base64 throws FormatException.
        /// </summary>
        internal static byte[] Base64ToBytes(string base64String)
        {
            if (base64String.Contains(","))
            {
                base64String = base64String.Substring(base64String.IndexOf(",") + 1);
            }
            byte[] bytes = Convert.FromBase64String(base64String);
            return bytes;
        }


        /// <summary>
        /// Recursive product: Factorial(4) is 4 * 3 * 2 * 1 = 24. Zero and negative inputs return
        /// 1. 20! is the largest factorial that fits in a long, and each step adds one stack frame.
        /// </summary>
        internal static long Factorial(int number)
        {
            if (number <= 1)
            {
                return 1;
            }
            return number * Factorial(number - 1);
        }

        /// <summary>
        /// Computes the same result the same way as Factorial, with the same limits.
        /// </summary>
        internal static long CalculateFactorial(int number)
        {
            if (number <= 1)
            {
                return 1;
            }
            return number * CalculateFactorial(number - 1);
        }

        /// <summary>
        /// A FileStream that reports progress to a caller-supplied callback before each array-based
        /// Write or Read.
        /// </summary>
        public class ObservableFileStream : FileStream
        {
            /// <summary>
            /// May be null, in which case the overrides below just pass through to the base stream.
            /// </summary>
            private Action<long> _callback;

            public ObservableFileStream(string fileName, FileMode mode, Action<long> callback)
                : base(fileName, mode) // Constructor that accepts callback
            {
                _callback = callback;
                
            }

            /// <summary>
            /// The callback gets Length from before this write. For a new file written in 4096-byte
            /// chunks, the second write reports 4096, not 8192.
            /// </summary>
            public override void Write(byte[] array, int offset, int count)
            {
                _callback?.Invoke(Length); // Invoke callback with the current length of the stream
                base.Write(array, offset, count);
            }

            public override int Read(byte[] array, int offset, int count)
            {
                // The callback gets Position from before this read, so the first read of a freshly
                // opened file reports 0.
                _callback?.Invoke(Position);
                return base.Read(array, offset, count);
            }
        }
    }
}
