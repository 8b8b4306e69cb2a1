using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace DalroVio.Extensions;

/// <summary>
/// Text form of an RSA key: the eight key parts (Modulus, Exponent, D, P, Q, DP, DQ, InverseQ) as
/// upper-case hexadecimal, separated by '|'; the private parts are empty for a public key.
/// </summary>
public static class RSAParametersExtensions
{
	private const char SEPARATOR = '|';
	private const int PARTS_COUNT = 8;

	public static string ToHexString(this RSAParameters parameters) {
		return string.Join(SEPARATOR, new[] {
			parameters.Modulus, parameters.Exponent, parameters.D, parameters.P,
			parameters.Q, parameters.DP, parameters.DQ, parameters.InverseQ
		}.Select(part => part == null ? string.Empty : Convert.ToHexString(part)));
	}

	/// <summary>
	/// Parses the text written by <see cref="ToHexString(RSAParameters)" />; false when it has the
	/// wrong number of parts, a part that is not hexadecimal, or no modulus or exponent.
	/// </summary>
	public static bool TryParse(string text, out RSAParameters parameters) {
		parameters = default;

		var parts = text?.Split(SEPARATOR);
		if (parts == null || parts.Length != PARTS_COUNT || parts[0].Length == 0 || parts[1].Length == 0) {
			return false;
		}

		var bytes = new byte[PARTS_COUNT][];
		try {
			for (var i = 0; i < PARTS_COUNT; i++) {
				bytes[i] = parts[i].Length == 0 ? null : Convert.FromHexString(parts[i]);
			}
		}
		catch (FormatException) {
			return false;
		}

		parameters = new RSAParameters {
			Modulus = bytes[0], Exponent = bytes[1], D = bytes[2], P = bytes[3],
			Q = bytes[4], DP = bytes[5], DQ = bytes[6], InverseQ = bytes[7]
		};
		return true;
	}

	/// <summary>
	/// Parses a key in the text of <see cref="ToHexString(RSAParameters)" />, or a public key written as
	/// its modulus and exponent in hexadecimal joined by '-' ("modulus-exponent").
	/// </summary>
	/// <exception cref="FormatException">The text is in neither form.</exception>
	public static RSAParameters Parse(this string text) {
		if (TryParse(text, out var parameters)) {
			return parameters;
		}

		var parts = text?.Split('-');
		if (parts == null || parts.Length != 2 || parts[0].Length == 0 || parts[1].Length == 0) {
			throw new FormatException("The text is not an RSA key");
		}

		return new RSAParameters {
			Modulus = Convert.FromHexString(parts[0]),
			Exponent = Convert.FromHexString(parts[1])
		};
	}
}
