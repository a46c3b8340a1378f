/*
 * Validates a new passphrase and its confirmation, returning the word "pass" on success or a
 * message for display. After the null, match and banned-value checks, is6 picks one of two rules.
 * One is a bare six-character minimum. The other is an eight-character minimum plus at least three
 * character classes, drawn from ASCII lowercase, uppercase, digits and four punctuation ranges.
 */
using System;

namespace CESecureClient
{
    class CheckPasswords
    {
        public string Check(string userPassWord, string verifyPassWord, bool is6) {
            // The non-short-circuit | evaluates both tests; either null gives the message.
            if (ReferenceEquals(userPassWord, null) | ReferenceEquals(verifyPassWord, null)) {
                return "Both PasePhrase entries are needed";
            }

            // make sure they match
            if ((userPassWord != verifyPassWord)) {
                return "PassPhrases do not Match!";
            }

            // first check 
            if ((userPassWord.ToLower() == "abc123")) {
                return "abc123 is not a permissable PassPhrase";
            }

            if (is6) {
                // check simple reuirements

                if (userPassWord.Length < 6) {
                    return "PassPhrase less than 6 characters";
                }

                return "pass";
            }

            // must check 8 character, upper, lower, number, extended
            if (userPassWord.Length < 8) {
                return "PassPhrase less than 8 characters";
            }

            // verify there is a lower case, uppercase, number mix
            int letters = 99;
            int nums = 99;
            int caps = 99;
            int classCount = 0;
            for (byte i = 97; i <= 122; i++)
            {
                letters = userPassWord.LastIndexOf(Convert.ToChar(i));
                if (letters != -1) //  got one!!
                {
                    classCount = 1;
                    break;
                }
            }

            for (byte i = 65; i <= 90; i++)
            {
                caps = userPassWord.LastIndexOf(Convert.ToChar(i));
                if (caps != -1) //  got one!!
                {
                    classCount = classCount + 1;
                    break;
                }
            }

            for (byte i = 48; i <= 57; i++)
            {
                nums = userPassWord.LastIndexOf(Convert.ToChar(i));
                if (nums != -1) //  got one!!
                {
                    classCount += 1;
                    break;
                }
            }

            if (classCount == 3)
            {
                return "pass";
            }

            // Now Test for 3 class character mix.
            for (byte i = 32; i <= 47; i++)
            {
                // Space and the punctuation from 32 to 47 form one class. The later ranges 58–64,
                // 91–96 and 123–126 each count separately, so two symbols from different ranges
                // add two. For "abcdefg!@", lowercase gives 1, '!' gives 2, '@' gives 3, and the
                // check after that range passes.
                int symbol = userPassWord.LastIndexOf(Convert.ToChar(i));
                if (symbol != -1) //  got one!!
                {
                    classCount += 1;
                    break;
                }
            }

            if (classCount == 3)
            {
                return "pass";
            }

            for (byte i = 58; i <= 64; i++)
            {
                int symbol = userPassWord.LastIndexOf(Convert.ToChar(i));
                if (symbol != -1) //  got one!!
                {
                    classCount += 1;
                    break;
                }
            }

            if (classCount == 3)
            {
                return "pass";
            }

            for (byte i = 91; i <= 96; i++)
            {
                int symbol = userPassWord.LastIndexOf(Convert.ToChar(i));
                if (symbol != -1) //  got one!!
                {
                    classCount += 1;
                    break;
                }
            }

            if (classCount == 3)
            {
                return "pass";
            }

            for (byte i = 123; i <= 126; i++)
            {
                int symbol = userPassWord.LastIndexOf(Convert.ToChar(i));
                if (symbol != -1) //  got one!!
                {
                    classCount += 1;
                    break;
                }
            }

            // classCount is at most 2 before the first symbol range and each range adds one, so this
            // test equals the earlier == 3 tests; non-ASCII characters never count.
            if (classCount > 2)
            {
                return "pass";
            }

            // Fail
            return "The PassPhrase have the incorrect mix of characters";
        }           
    }
}
