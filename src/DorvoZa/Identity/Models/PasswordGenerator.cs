/*
 * Builds random passwords by picking each character with RandomNumberGenerator.GetInt32. The pool
 * holds 66 letters, digits and four symbols, and four static flags in ContainingWrapper narrow it.
 * Both Generate overloads forward to CreatePassword, with 16 as the default length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace DorvoZa.Identity.Models
{
    /// <summary>
    /// This is NOT thread-safe.
    /// </summary>
    public class PasswordGenerator
    {
        /// <summary>
        /// These flags are static, so a change applies to every later call in the process.
        /// </summary>
        public class ContainingWrapper
        {
            public static bool IncludeUppercase = true;
            public static bool IncludeLowercase = true;
            public static bool IncludeDigits = true;
            public static bool IncludeSymbols = true;
        }

        public static string Generate()
        {
            return CreatePassword(16);
        }

        public static string Generate(int length)
        {
            return CreatePassword(length);
        }

        public static string CreatePassword(int length)
        {
            var chars = new List<char>() { 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '+', '*', '!', '?' };
            if (ContainingWrapper.IncludeUppercase == false)
            {
                chars = chars.Where(e => char.IsUpper(e) == false).ToList();
            }
            if (ContainingWrapper.IncludeLowercase == false)
            {
                chars = chars.Where(e => char.IsLower(e) == false).ToList();
            }
            if (ContainingWrapper.IncludeDigits == false)
            {
                chars = chars.Where(e => char.IsDigit(e) == false).ToList();
            }
            if (ContainingWrapper.IncludeSymbols == false)
            {
                // Keeps only letters and digits, which drops the four symbols. For example, with
                // digits and symbols turned off the pool is the 52 letters.
                chars = chars.Where(e => char.IsLetterOrDigit(e)).ToList();
            }
            // Reached when all four flags are false.
            if (chars.Count == 0)
            {
                throw new InvalidOperationException("No char left.");
            }

            // A length of 0 yields an empty string. A negative length makes the array creation
            // throw.
            var stringChars = new char[length];

            for (var i = 0; i < stringChars.Length; i++)
            {
                // GetInt32(n) returns a value in [0, n), so every remaining character is equally
                // likely at each position.
                stringChars[i] = chars[RandomNumberGenerator.GetInt32(chars.Count)];
            }
            return new string(stringChars);
        }
    }
}
