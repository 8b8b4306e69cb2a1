/*
 * Builds chained formulas. Each method returns a new MultiFormula that pairs the given formula
 * with one operation taking the given operand, so a call like f.Multiply(2).Sum(1) nests one
 * inside another.
 */
using DalroVio.Mathematics;

namespace DalroVio.Extensions;
public static class IMathematicalFormulaExtensions
{
	public static IMathematicalFormula Divide(this IMathematicalFormula currentFormula, double value) {
		return new MultiFormula(currentFormula, new Division(value));
	}

	public static IMathematicalFormula Multiply(this IMathematicalFormula currentFormula, double value) {
		return new MultiFormula(currentFormula, new Multiplication(value));
	}

	public static IMathematicalFormula Subtract(this IMathematicalFormula currentFormula, double value) {
		return new MultiFormula(currentFormula, new Subtraction(value));
	}

	public static IMathematicalFormula Sum(this IMathematicalFormula currentFormula, double value) {
		return new MultiFormula(currentFormula, new Sum(value));
	}
}
