using System.Text;

/// <summary>
/// Save file format: each char XORed with a fixed key, so the same call encodes and decodes.
/// </summary>
public static class EncryptorDecryptor
{
    private const char key = 'K';

    public static string EncryptDecrypt(string data)
    {
        StringBuilder result = new StringBuilder(data.Length);
        foreach (char c in data)
        {
            result.Append((char)(c ^ key));
        }
        return result.ToString();
    }
}
