using Infragistics.Win.CalcEngine;

namespace Infragistics.Win.UltraWinGrid.ExcelExport.FormulaExporting
{
    /// <summary>
    /// One operand of an exported formula, holding its text and the operator that produced it. Used
    /// to decide whether parentheses or a null replacement are needed.
    /// </summary>
    class ArgumentInfo
    {
        private const string CONST_DBNullFormulaText = "DBNULL()";
        private const string CONST_NullFormulaText = "NULL()";

        private string text;
        private UltraCalcOperatorFunction? functionOperator;
        private int? orderOfPrecedence;

        public ArgumentInfo(string text, UltraCalcOperatorFunction? functionOperator)
        {
            this.text = text;
            this.functionOperator = functionOperator;
        }

        public UltraCalcOperatorFunction? FunctionOperator
        {
            get
            {
                return this.functionOperator;
            }
        }

        /// <summary>
        /// Computed from FunctionOperator on first read and then cached. Plain operands with no
        /// operator rank int.MaxValue, so they are never parenthesized.
        /// </summary>
        public int OrderOfPrecedence
        {
            get
            {
                if (!this.orderOfPrecedence.HasValue)
                    this.orderOfPrecedence = GetOrderOfPrecedence(this.FunctionOperator);

                return this.orderOfPrecedence.Value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public string GetArgumentText(UltraCalcOperatorFunction? nextFunctionOperator)
        {
            return this.GetArgumentText(nextFunctionOperator, 1);
        }

        /// <summary>
        /// This method will return the text of the current agument. It checks if the
        /// argument text is "DBNULL()" or "NULL()" and if so, determines the functionOperator type of these exprssions and
        /// builds the appropriate text.
        /// </summary>
        /// <param name="nextFunctionOperator"></param>
        /// <param name="argumentIndex"></param>
        /// <returns></returns>
        public string GetArgumentText(UltraCalcOperatorFunction? nextFunctionOperator, int argumentIndex)
        {
            string argumentText = this.Text;

            if (argumentText == CONST_DBNullFormulaText || argumentText == CONST_NullFormulaText)
            {
                switch (nextFunctionOperator)
                {
                    case UltraCalcOperatorFunction.Add:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.Subtract:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.Exponentiation:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.Multiply:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.Divide:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.Concatenation:
                        argumentText = "\"\"";
                        break;
                    case UltraCalcOperatorFunction.Equal:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.NotEqual:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.LessThan:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.LessThanOrEqual:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.GreaterThan:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.GreaterThanOrEqual:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.Percent:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.UnaryMinus:
                        argumentText = "0";
                        break;
                    case UltraCalcOperatorFunction.UnaryPlus:
                        argumentText = "0";
                        break;
                    default:
                        return string.Empty;

                }
            }

            // Parentheses are applied after any null replacement, so a replaced value is not
            // wrapped, because its precedence comes from the original operator.
            if (this.HasLowerOrderOfPrecedence(nextFunctionOperator, argumentIndex))
            {
                return string.Format("({0})", argumentText);
            }
            else
            {
                return argumentText;
            }
        }

        public static int GetOrderOfPrecedence(UltraCalcOperatorFunction? functionOperator)
        {
            switch (functionOperator)
            {
                case UltraCalcOperatorFunction.Equal:
                case UltraCalcOperatorFunction.NotEqual:
                case UltraCalcOperatorFunction.GreaterThan:
                case UltraCalcOperatorFunction.GreaterThanOrEqual:
                case UltraCalcOperatorFunction.LessThan:
                case UltraCalcOperatorFunction.LessThanOrEqual:
                    // comparison operations are evaluated last as per the excel documentation
                    return 1;
                case UltraCalcOperatorFunction.Concatenation:
                    // concatenation is evaluated after the mathematical operations
                    return 2;
                case UltraCalcOperatorFunction.Add:
                case UltraCalcOperatorFunction.Subtract:
                    return 3;
                case UltraCalcOperatorFunction.Multiply:
                case UltraCalcOperatorFunction.Divide:
                    return 4;
                case UltraCalcOperatorFunction.Exponentiation:
                    // exponentiation binds tighter than the other binary mathematical operators
                    // according to the excel documentation
                    return 5;
                case UltraCalcOperatorFunction.Percent:
                case UltraCalcOperatorFunction.UnaryMinus:
                case UltraCalcOperatorFunction.UnaryPlus:
                    // negation and percent are evaluated first
                    return 6;
                default:
                    // Function calls and operands rank above every operator and are never wrapped.
                    return int.MaxValue;
            }
        }

        public bool HasLowerOrderOfPrecedence(UltraCalcOperatorFunction? operatorFunction, int argumentIndex)
        {
            int orderOfPrecedence = GetOrderOfPrecedence(operatorFunction);

            //we need to parenthesize this if the orderOfPrecedence of the operator function is lower
            if (this.OrderOfPrecedence < orderOfPrecedence)
                return true;

            // if that is not the case, and the operator function is a subtract or a divide and this argument info
            // is the 2nd operand if will need to be parethnesized also since for example Subtract(2, (3 - 4) and Subtract(2, 3-4)
            // will evaluate to different results
            if (argumentIndex == 2 && this.OrderOfPrecedence == orderOfPrecedence)
                return true;

            return false;
        }

        public override string ToString()
        {
            return this.Text;
        }
    }

}
