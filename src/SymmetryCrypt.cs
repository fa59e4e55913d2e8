/*
 * Symmetric string encryption with Base64 output, plus a separate reversible hex scrambling pair.
 * Constructors pick the algorithm, Rijndael unless DES or RC2 is chosen, and a key string. Each
 * Encrypt or Decrypt call derives both key and IV from that one string, sized to the algorithm, so
 * the two sides agree only with the same algorithm and key string. My_JiaMi and My_JieMi use no
 * algorithm object.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
namespace service_Manage
{

    public sealed class SymmetryCrypt
    {
      /// <summary>
      /// Shared by both directions; Key and IV are reassigned on every call.
      /// </summary>
      SymmetricAlgorithm mobjCryptoService;
      private string Key;

      /// <summary>
      /// SymmetryCrypt的构造函数
      /// </summary>
      public SymmetryCrypt()
      {

	      mobjCryptoService = new RijndaelManaged();
	      Key = "<SYMMETRIC_KEY_PLACEHOLDER>";
      }

      /// <summary>
      /// SymmetryCrypt的构造函数
      /// </summary>
      public SymmetryCrypt(string strKey)
      {
	      mobjCryptoService = new RijndaelManaged();
          // Truncation keeps the leading characters, so a strKey at least as long as the key size
          // pushes the fixed suffix out entirely.
          Key = strKey + "<SYMMETRIC_KEY_PLACEHOLDER>";
      }
      
      /// <summary>
      /// 定义加密类型
      /// </summary>
      public enum SymmetryProvEnum : int{DES,RC2,Rijndael}

      /// <summary>
      /// SymmetryCrypt的构造函数
      /// </summary>
      public SymmetryCrypt(SymmetryProvEnum NetSelected)
      {
	      switch (NetSelected)
	      {
		      case SymmetryProvEnum.DES:
			      mobjCryptoService = new DESCryptoServiceProvider();
			      break;
		      case SymmetryProvEnum.RC2:
			      mobjCryptoService = new RC2CryptoServiceProvider();
			      break;
		      case SymmetryProvEnum.Rijndael:
			      mobjCryptoService = new RijndaelManaged();
			      break;
		      default:
			      // Reached only for integer values cast to the enum outside its three names.
			      mobjCryptoService = new RijndaelManaged();
			      break;
	      }
	      Key = "<SYMMETRIC_KEY_PLACEHOLDER>";
      }

      /// <summary>
      /// 生成密钥
      /// </summary>
      /// <param name="strKey">密钥</param>
      /// <returns>密钥数组</returns>
      private byte[] GetSecretKey(string strKey)
      {
	      // GenerateKey is used only to learn the byte length of the current key size: 32 for
	      // RijndaelManaged's default 256-bit key, 8 for DES, 16 for RC2's default. A 10-character
	      // string for Rijndael is padded with 22 spaces. ASCII encoding turns non-ASCII
	      // characters into '?'.
	      this.mobjCryptoService.GenerateKey();
	      byte[] bytTemp = mobjCryptoService.Key;
	      int KeyLength = bytTemp.Length;
	      if (strKey.Length > KeyLength)
		      strKey = strKey.Substring(0, KeyLength);
	      else if (strKey.Length < KeyLength)
		      strKey = strKey.PadRight(KeyLength, ' ');
	      return ASCIIEncoding.ASCII.GetBytes(strKey);
      }



      /// <summary>
      /// 生成初始向量
      /// </summary>
      /// <param name="strIV">初始向量</param>
      /// <returns>初始向量</returns>
      private byte[] GetInitIV(string strIV)
      {
	      // IV length equals the block size: 16 bytes for Rijndael's default 128-bit block, 8 for
	      // DES and RC2. Because the key string also feeds the IV, the IV is its first 16 or 8
	      // characters.
	      this.mobjCryptoService.GenerateIV();
	      byte[] bytTemp = mobjCryptoService.IV;
	      int IVLength = bytTemp.Length;
	      if (strIV.Length > IVLength)
		      strIV = strIV.Substring(0, IVLength);
	      else if (strIV.Length < IVLength)
		      strIV = strIV.PadRight(IVLength, ' ');
	      return ASCIIEncoding.ASCII.GetBytes(strIV);
      }

      /// <summary>
      /// 加密函数
      /// </summary>
      /// <param name="encryptString">待加密的字符串</param>
      /// <returns>加密后的字符串</returns>
      public string EncryptString(string encryptString)
      {
	      Byte[] b=System.Text.Encoding.UTF8.GetBytes(encryptString);
	      MemoryStream memStream = new MemoryStream();
	      mobjCryptoService.Key	= GetSecretKey(Key);
	      mobjCryptoService.IV	= GetInitIV(Key);
	      ICryptoTransform transform = mobjCryptoService.CreateEncryptor();
	      CryptoStream cryptoStream = new CryptoStream(memStream, transform, CryptoStreamMode.Write);
	      cryptoStream.Write(b, 0, b.Length);
	      // FlushFinalBlock writes the padded last block. MemoryStream.ToArray still returns the
	      // contents after Close.
	      cryptoStream.FlushFinalBlock();
	      memStream.Close();
	      byte[] c=memStream.ToArray();
	      memStream.Flush();
	      return System.Convert.ToBase64String(c);
      }

      /// <summary>
      /// 解密函数
      /// </summary>
      /// <param name="decryptString">待解密的字符串</param>
      /// <returns>解密后的字符串.出错则返回空字符串</returns>
      public string DecryptString(string decryptString)
      {

          try
          {
              // Invalid Base64, a different key or bad padding all throw and end in the catch. The
              // resulting empty string can't be told apart from a decrypted empty input.
              Byte[] b = Convert.FromBase64String(decryptString);
              MemoryStream memStream = new MemoryStream(b, 0, b.Length);
              mobjCryptoService.Key = GetSecretKey(Key);
              mobjCryptoService.IV = GetInitIV(Key);
              ICryptoTransform transform = mobjCryptoService.CreateDecryptor();
              CryptoStream cryptoStream = new CryptoStream(memStream, transform, CryptoStreamMode.Read);
              // StreamReader decodes as UTF-8 by default, matching the UTF-8 bytes that
              // EncryptString feeds in.
              StreamReader reader = new StreamReader(cryptoStream);
              return reader.ReadToEnd();
          }
          catch
          {
              return "";
          }
      }

        public string My_JiaMi(string oldCode)
        {
            string newCode = "";
            string mi = "92747615186312875631277457858949897879123243694372321323948163";
            char s = '0';
            int ss = 0;

            for (int i = 0; i < oldCode.Length; i++)
            {
                s = (char)oldCode[i];
                // Each character is shifted up by 3, e.g. 'A' (65) becomes 68, before the XOR.
                s = (char)(s + 3);

                // Digits i and i+1 of mi form a number from 0 to 99; subtracting 48 turns each
                // digit character into its value. The window slides by one digit per character.
                char m = (char)(((mi[i] - 48) * 10) + ((mi[i + 1] - 48)));

                ss = (int)(s ^ m);
                string str;
                // Uppercase hex, padded to two digits. An XOR result of 256 or more yields three
                // or more digits.
                str = ss.ToString("X");
                if (str.Length < 2)
                    str = "0" + str;

                newCode = newCode + str;
            }
            return newCode;
        }
        public string My_JieMi(string oldCode)
        {
            string newCode = "";
            string mi = "92747615186312875631277457858949897879123243694372321323948163";

            char s = '0';
            int ss = 0;

            // Reads two hex digits per character, XORs with the same digit pair and subtracts 3.
            // This inverts My_JiaMi for characters that encoded to two digits, and integer
            // division drops an odd trailing digit.
            for (int i = 0; i < oldCode.Length / 2; i++)
            {
                ss = int.Parse(oldCode.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                char m = (char)(((mi[i] - 48) * 10) + ((mi[i + 1] - 48)));
                ss = (ss ^ m) - 3;
                s = (char)ss;
                newCode = newCode + Convert.ToString(s);
            }
            return newCode;
        }

    }
}
