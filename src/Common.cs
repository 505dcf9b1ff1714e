using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Model;

/// <summary>
/// Helpers shared by the whole game: the server protocol's text forms, aiming angles, skill
/// texts and the download folder of this platform.
///
/// Protocol: pages answer Base64 of UTF-8 JSON. Values sent to the server are AES encrypted
/// (CBC, PKCS7) from UTF-8 text and written as Base64. The plain form uses a fixed 32-byte key,
/// SHA-256 of KEY_SEED. The time-keyed form, used for the values sent beside an encrypted time,
/// uses SHA-256 of KEY_SEED + "|" + the time as "yyyyMMddHHmmss" (whole seconds, so the time
/// read back from its ToString() gives the same key). Both use the IV made of the first 16 bytes
/// of SHA-256 of IV_SEED.
/// </summary>
public class Common
{
    private const string KEY_SEED = "card-battle-client/protocol-key";
    private const string IV_SEED = "card-battle-client/protocol-iv";

    public static string Base64Decode(string base64)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
    }

    public static string EncryptString_AES(string text)
    {
        return Encrypt(text, FixedKey());
    }

    public static string EncryptString_AES(string text, DateTime ts)
    {
        return Encrypt(text, TimeKey(ts));
    }

    public static string DecryptString_AES(string text)
    {
        return Decrypt(text, FixedKey());
    }

    public static string DecryptString_AES(string text, DateTime ts)
    {
        return Decrypt(text, TimeKey(ts));
    }

    private static byte[] FixedKey()
    {
        return Sha256(KEY_SEED);
    }

    private static byte[] TimeKey(DateTime ts)
    {
        return Sha256(KEY_SEED + "|" + ts.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    private static byte[] Iv()
    {
        byte[] iv = new byte[16];
        Array.Copy(Sha256(IV_SEED), iv, 16);
        return iv;
    }

    private static byte[] Sha256(string text)
    {
        using (SHA256 sha = SHA256.Create())
        {
            return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
        }
    }

    private static string Encrypt(string text, byte[] key)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            aes.IV = Iv();
            byte[] plain = Encoding.UTF8.GetBytes(text);
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }

    private static string Decrypt(string text, byte[] key)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            aes.IV = Iv();
            byte[] cipher = Convert.FromBase64String(text);
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }

    /// <summary>
    /// Angle in degrees, 0 to below 360, from 'from' towards 'to' in the x-y plane, counted
    /// anticlockwise from the +x axis: the z rotation that points a sprite drawn along +x at the
    /// target.
    /// </summary>
    public static float ContAngle(Vector3 from, Vector3 to)
    {
        float angle = ContAngle2(from, to);
        return angle < 0f ? angle + 360f : angle;
    }

    /// <summary>
    /// The same aim as ContAngle, given from -180 to 180 degrees (as Atan2 gives it); callers
    /// turn it into a particle start rotation with -angle * Deg2Rad.
    /// </summary>
    public static float ContAngle2(Vector3 from, Vector3 to)
    {
        return (float)(Math.Atan2(to.y - from.y, to.x - from.x) * 180.0 / Math.PI);
    }

    /// <summary>
    /// Text of a skill at its current level: that level's explanation, else the skill's own.
    /// </summary>
    public static string GetSkillExplanation(ref_skill skill)
    {
        ref_skill_level[] levels = skill.skillLevelInfo;
        int index = skill.skill_lv - 1;
        if (levels != null && index >= 0 && index < levels.Length && levels[index] != null
            && !string.IsNullOrEmpty(levels[index].explanation))
        {
            return levels[index].explanation;
        }
        return skill.explanation;
    }

    /// <summary>
    /// This platform's asset bundle folder under the download folder, ending with '/'.
    /// </summary>
    public static string GetPlatformPath()
    {
#if UNITY_IPHONE
        return "DownloadContents/iOS/";
#else
        return "DownloadContents/Android/";
#endif
    }
}
