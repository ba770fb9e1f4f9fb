namespace Infragistics.Win.CalcEngine
{
	/// <summary>
	/// The formula operators an exported argument can come from (see ArgumentInfo); only the members used here.
	/// </summary>
	internal enum UltraCalcOperatorFunction
	{
		Add,
		Subtract,
		Multiply,
		Divide,
		Exponentiation,
		Concatenation,
		Equal,
		NotEqual,
		LessThan,
		LessThanOrEqual,
		GreaterThan,
		GreaterThanOrEqual,
		Percent,
		UnaryMinus,
		UnaryPlus
	}
}
