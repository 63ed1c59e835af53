/*
 * Keeps an int alongside an MD5 hash of its decimal text plus a random five-character suffix, and
 * checks the pair on every read and write. If they disagree, the check logs an error and quits the
 * application. In that case a read yields 0 and a write is ignored.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class HashInt
{
    private int _currentValue;
    private byte[] _currentHash;
    private MD5 _md5HashService;
    private string _noise = string.Empty;

    public HashInt(int defaultValue = 0)
    {
        Reset(defaultValue);
    }

    private byte[] CalculateHash(int input)
    {
        // Example: the value 42 with suffix AB12C hashes the ASCII bytes of "42AB12C".
        byte[] generatedHash = _md5HashService.ComputeHash(Encoding.ASCII.GetBytes($"{input}{_noise}"));
        return generatedHash;
    }

    private bool CheckCurrentHash()
    {
        bool hashOk = CalculateHash(_currentValue).SequenceEqual(_currentHash);

        if (!hashOk)
        {
            Debug.LogError("tryed to cheat!");
            Application.Quit();
        }

        return hashOk;
    }

    public int Value
    {
        get
        {
            if (CheckCurrentHash())
            {
                return _currentValue;
            }

            return 0;
        }
        set
        {
            if (CheckCurrentHash())
            {
                _currentHash = CalculateHash(value);
                _currentValue = value;
            }
        }
    }

    public void Reset(int defaultValue = 0)
    {
        _md5HashService = MD5.Create();
        // A new suffix on each Reset means the same value gets a different hash after every reset.
        _noise = RandomKey(5);
        _currentHash = CalculateHash(defaultValue);
        _currentValue = defaultValue;
    }

    public static string RandomKey(int length)
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        // Each of the length characters is drawn on its own from the 36-character set, and the int
        // Random.Range excludes its upper bound.
        return new string(Enumerable.Repeat(chars, length)
          .Select(s => s[Random.Range(0, s.Length)]).ToArray());
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
