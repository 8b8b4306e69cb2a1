/*
 * Equality by object identity, since == on object operands compares references; null hashes to
 * zero.
 */
namespace DalroVio.Extensions;
public class ReferenceEqualityComparer : EqualityComparer<object>
{
	public override bool Equals(object x, object y) {
		return x == y;
	}

	public override int GetHashCode(object obj) {
		if (obj == null)
			return 0;
		return obj.GetHashCode();
	}
}
