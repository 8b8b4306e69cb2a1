/*
 * Decrypts Base64 text with AES-CBC using one of two stored key sets, and verifies files against a
 * detached RSA signature. Each stored key is first AES-decrypted with its own secondary key and
 * IV. TryDecryptBase64 tries the first set, then the Unica set, and fails only when both fail.
 * OnInitialize must run before signature checks, because it imports the PEM public key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DalroVio.Extensions;

namespace CloudMonitorGateway.Managers;

internal class SecurityManager : ManagerBase
{
	// Placeholder key material: supply the real values.
	private readonly byte[] m_realObfuscatedKey = new byte[48];
	private readonly byte[] m_secondaryIv = new byte[16];
	private readonly byte[] m_secondaryKey = new byte[32];
	/// <summary>
	/// Holds only the imported public key, so it is used for verification and not for signing.
	/// </summary>
	private readonly RSACryptoServiceProvider m_cryptoService;
	private readonly string m_publicKeyPath;
	
	private readonly byte[] m_realObfuscatedKeyUnica = new byte[48];
	private readonly byte[] m_secondaryIvUnica = new byte[16];
	private readonly byte[] m_secondaryKeyUnica = new byte[32];

	internal SecurityManager(string publicKeyPath)
	{
		m_publicKeyPath = publicKeyPath;
		m_cryptoService = new RSACryptoServiceProvider();
	}

	/// <summary>
	/// The IV must be 16 bytes; decryption errors such as bad padding are logged and reported as
	/// false with null output.
	/// </summary>
	private static bool tryDecrypt(byte[] data, byte[] key, byte[] iv, [MaybeNullWhen(false)] out byte[] decryptedData)
	{
		using var aes = Aes.Create();
		aes.Key = key;

		try
		{
			decryptedData = aes.DecryptCbc(data, iv);
			return true;
		}
		catch (Exception e)
		{
			e.LogAsError();
			decryptedData = null;
			return false;
		}
	}

	private bool tryGetRealKey([MaybeNullWhen(false)] out byte[] key)
	{
		return tryDecrypt(m_realObfuscatedKey, m_secondaryKey, m_secondaryIv, out key);
	}
	
	private bool tryGetRealKeyUnica([MaybeNullWhen(false)] out byte[] key)
	{
		return tryDecrypt(m_realObfuscatedKeyUnica, m_secondaryKeyUnica, m_secondaryIvUnica, out key);
	}

	protected override void DisposeManagedResources()
	{
		m_cryptoService.Dispose();
		base.DisposeManagedResources();
	}

	protected override Task OnInitialize()
	{
		var publicKey = File.ReadAllText(m_publicKeyPath);
		m_cryptoService.ImportFromPem(publicKey);
		return Task.CompletedTask;
	}

	/// <summary>
	/// The same caller-supplied IV is used with both key sets; invalid Base64 throws
	/// FormatException from outside any catch.
	/// </summary>
	public bool TryDecryptBase64(string data, byte[] ivKey, [MaybeNullWhen(false)] out string decryptedData)
	{
		if (tryGetRealKey(out var key) && tryDecrypt(Convert.FromBase64String(data), key, ivKey, out var byteArray))
		{
			decryptedData = Encoding.UTF8.GetString(byteArray);
			return true;
		}
		
		if (tryGetRealKeyUnica(out key) && tryDecrypt(Convert.FromBase64String(data), key, ivKey, out byteArray))
		{
			decryptedData = Encoding.UTF8.GetString(byteArray);
			return true;
		}

		decryptedData = null;
		return false;
	}

	/// <summary>
	/// Expects a SHA-256 PKCS#1 v1.5 signature; when the signature does not match, data still holds
	/// the file bytes, so callers must check the result.
	/// </summary>
	public bool TryGetFileWithSignature(string filePath, string signaturePath, [MaybeNullWhen(false)] out byte[] data)
	{
		try
		{
			data = File.ReadAllBytes(filePath);
			var signature = File.ReadAllBytes(signaturePath);
			return m_cryptoService.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}
		catch (Exception e)
		{
			e.LogAsError();
			data = null;
			return false;
		}
	}
}
