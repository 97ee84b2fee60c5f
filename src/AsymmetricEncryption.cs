using System;
using System.IO;
using System.Security.Cryptography;

namespace Acolhe_bioregistration {
public static class AsymmetricEncryption {
	/// <summary>
	/// Encrypts data with an RSA public key (XML) of keySize bits, block after block: each piece
	/// of up to keySize / 8 - 42 bytes becomes one block of keySize / 8 bytes (OAEP padding).
	/// </summary>
	public static byte[] Encrypt(byte[] data, int keySize, string publicKeyXml) {
		int pieceSize = keySize / 8 - 42;
		using(var rsa = new RSACryptoServiceProvider())
		using(var output = new MemoryStream()) {
			rsa.FromXmlString(publicKeyXml);
			for(var offset = 0; offset < data.Length; offset += pieceSize) {
				var piece = new byte[Math.Min(pieceSize, data.Length - offset)];
				Array.Copy(data, offset, piece, 0, piece.Length);
				byte[] block = rsa.Encrypt(piece, true);
				output.Write(block, 0, block.Length);
			}
			return output.ToArray();
		}
	}
}
}
