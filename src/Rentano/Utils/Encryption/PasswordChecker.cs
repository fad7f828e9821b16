using System;
using System.Text.RegularExpressions;


namespace Rentano.Utils.Encryption
{
    /// <summary>
    /// Klasa potrafi ocenić jakość (siłę) hasła
    /// Zastosowano algorytm wyliczenia entropii (wyliczenia wielkości przestrzeni haseł)
    /// </summary>
    public class PasswordChecker
    {
        /// <summary>
        /// All counts and results describe the password from the last Check call; before Check they
        /// are zero and Strength holds its default.
        /// </summary>
        private int passwordLength;
        private int lowerCaseCount;
        private int upperCaseCount;
        private int specialCount;
        private int digitCount;
        private PasswordStrength _strength;

        /// <summary>
        /// Długość sprawdzanego hasła
        /// </summary>
        public int PasswordLength
        {
            get { return passwordLength; }
        }

        /// <summary>
        /// Pobiera liczbę małych liter w haśle
        /// </summary>
        public int LowerCaseCount
        {
            get { return lowerCaseCount; }
        }

        /// <summary>
        /// Pobiera liczbę dużych liter w haśle
        /// </summary>
        public int UpperCaseCount
        {
            get { return upperCaseCount; }
        }

        /// <summary>
        /// Pobiera liczbę znaków specjalnych w haśle
        /// </summary>
        public int SpecialCount
        {
            get { return specialCount; }
        }

        /// <summary>
        /// Pobiera liczbę cyfr w haśle
        /// </summary>
        public int DigitCount
        {
            get { return digitCount; }
        }

        // tutaj składujemy objętość przestrzeni haseł wyrażoną w bitach
        // tj "przymujemy", że znaki liczymy jak potęgi liczby 2
        private double entropy;

        /// <summary>
        /// Zwraca objętość przestrzeni haseł wyrażoną w bitach jako wartość całkowitą
        /// </summary>
        public int EntropyInBits
        {
            get { return (int)Math.Floor(entropy); }
        }

        /// <summary>
        /// Informuje o sile hasła
        /// </summary>
        public PasswordStrength Strength
        {
            get { return _strength; }
        }

        /// <summary>
        /// Metoda informuje, czy bieżące hasło jest akceptowalne
        /// </summary>
        /// <param name="minLower">Minimalna liczba małych liter</param>
        /// <param name="minUpper">Minimalna liczba dużych liter</param>
        /// <param name="minDigit">Minimalna liczba cyfr</param>
        /// <param name="minSpecial">Minimalna liczba znaków specjalnych</param>
        /// <param name="minLength">Minimalna liczba znaków w haśle</param>
        /// <returns>Informacja typu boolean o akceptacji hasła</returns>
        public bool IsAcceptable(int minLower, int minUpper, int minDigit, int minSpecial, int minLength)
        {
            return (
                    (minLower <= LowerCaseCount) &&
                    (minUpper <= UpperCaseCount) &&
                    (minDigit <= DigitCount) &&
                    (minSpecial <= SpecialCount) &&
                    (minLength <= PasswordLength)
                );
        }

        /// <summary>
        /// Metoda informuje, czy wskazane hasło jest akceptowalne
        /// </summary>
        /// <param name="password">Wskazane hasło</param>
        /// <param name="minLower">Minimalna liczba małych liter</param>
        /// <param name="minUpper">Minimalna liczba dużych liter</param>
        /// <param name="minDigit">Minimalna liczba cyfr</param>
        /// <param name="minSpecial">Minimalna liczba znaków specjalnych</param>
        /// <param name="minLength">Minimalna liczba znaków w haśle</param>
        /// <returns>Informacja typu boolean o akceptacji hasła</returns>
        public bool IsAcceptable(string password, int minLower, int minUpper, int minDigit, int minSpecial, int minLength)
        {
            Check(password);
            return IsAcceptable(minLower, minUpper, minDigit, minSpecial, minLength);
        }

        private int daysToGuess;

        /// <summary>
        /// Metoda oszacowuje liczbę dni do odkrycia tego hasła (zakładam wydajność komputera omylną na 400.000 haseł/s)
        /// </summary>
        public int DaysToGuess
        {
            get
            {
                // The int cast of a huge double can overflow to a negative number, and those
                // values are reported as int.MaxValue.
                if (daysToGuess >= 0)
                    return daysToGuess;
                else
                    return int.MaxValue;
            }
        }

        /// <summary>
        /// Search space = product of alphabet^count for each class times the multinomial of the
        /// class positions; for example "ab1" gives 26^2*10*3!/(2!*1!) = 20280.
        /// </summary>
        private int CalcDaysToGuess()
        {
            double result = 1.0;
            // trochę na rympał, taki sobie przyjąłem wzroce lepiej lub gorzej wymyślone
            if (this.LowerCaseCount != 0)
                result *= System.Math.Pow(26, this.LowerCaseCount);
            if (this.UpperCaseCount != 0)
                result *= System.Math.Pow(26, this.UpperCaseCount);
            if (this.DigitCount != 0)
                result *= System.Math.Pow(10, this.DigitCount);
            if (this.SpecialCount != 0)
                result *= System.Math.Pow(32, this.SpecialCount);

            // The factorials are doubles, so a long password reaches Infinity instead of throwing;
            // Infinity/Infinity gives NaN.
            result *= fact(this.PasswordLength) / fact(this.LowerCaseCount) / fact(this.UpperCaseCount) / fact(this.DigitCount) / fact(this.SpecialCount);
            
            // zakładamy przetestowanie 400.000 haseł na sekundę i odgadnięcie średnio po połowie przestrzeni
            return (int)System.Math.Floor(result / (2.0 * 24 * 60 * 60 * 400000));
        }

        /// <summary>
        /// Oblicz w kombinatoryce silnie wskazanej liczby
        /// </summary>
        /// <param name="d">Wskazana liczba</param>
        /// <returns>Wartość silni z wskazanej liczby</returns>
        private static double fact(double d)
        {
            // Works only for non-negative whole numbers; here it always gets character counts.
            if (d == 0)
                return 1;
            else
                return d * fact(d - 1);
        }

        /// <summary>
        /// Metoda przeprowadza sprawdzenie wskazanego hasła
        /// </summary>
        /// <param name="password">Wskazane hasło</param>
        public void Check(string password)
        {
            // A null password throws NullReferenceException here, before the empty check in
            // CalcEntropy is reached.
            passwordLength = password.Length;
            CheckChars(password);
            entropy = CalcEntropy(password);
            daysToGuess = CalcDaysToGuess();
            _strength = CalcStrength();
        }

        /// <summary>
        /// Metoda kalkuluje siłę hasła
        /// </summary>
        /// <returns>Wartość typu <see cref="PasswordStrength"/></returns>
        private PasswordStrength CalcStrength()
        {
            // Threshold examples: 8 lowercase letters give 8*log2(26) ≈ 37.6 bits, which is
            // Moderate; 12 characters using all four classes give 12*log2(95) ≈ 78.8 bits, which
            // is Strong.
            if (EntropyInBits < 20)
            {
                return PasswordStrength.VeryWeak;
            }
            else if (EntropyInBits < 36)
            {
                return PasswordStrength.Weak;
            }
            else if (EntropyInBits < 60)
            {
                return PasswordStrength.Moderate;
            }
            else if (EntropyInBits < 128)
            { 
                return PasswordStrength.Strong;
            }
            else
            { 
                return PasswordStrength.VeryStrong;
            }
        }
        /// <summary>
        /// Przelicza liczbę znaków: LowerCaseCount, UpperCaseCount, SpecialCount, DigitCount z wskazanego hasła
        /// </summary>
        /// <param name="password">Wskazane hasło</param>
        private void CheckChars(string password)
        {
            char[] chars = password.ToCharArray();
            this.lowerCaseCount = 0;
            this.upperCaseCount = 0;
            this.digitCount = 0;
            this.specialCount = 0;

            for (int i = 0; i < chars.Length; i++)
            {
                // Only A-Z after upper-casing counts as a letter, so accented letters and other
                // non-ASCII letters land in specialCount.
                if (Regex.IsMatch(chars[i].ToString().ToUpper(), @"[A-Z]"))
                {
                    if (char.IsLower(chars[i]))
                        lowerCaseCount++;
                    else if (char.IsUpper(chars[i]))
                        upperCaseCount++;
                    // jeżeli z jakiś przyczyn litera nie jest dużą i nie jest małą
                    // to pomijamy taki znak
                }
                else if (char.IsDigit(chars[i]))
                    digitCount++;
                else
                    specialCount++;
            }
        }

        /// <summary>
        /// Metoda przelicza entropię hasła w bitach (długość hasła razy logarytm o podstawie 2 z wielkości alfabetu)
        /// </summary>
        /// <param name="password">Wskazane hasło</param>
        /// <returns>Entropia hasła w bitach</returns>
        private double CalcEntropy(string password)
        {
            // An empty password would otherwise reach Log(0), which is -Infinity.
            if (string.IsNullOrEmpty(password))
                return 0;

            // ustalam wielkość alfabetu
            int alphabetSize = 0;

            // jeżeli w haśle wystąpiła co najmniej jedna mała litera to mianownik zwiększamy o liczbę małych liter w alfabetcie :)
            if (lowerCaseCount > 0) alphabetSize += 26;

            // jeżeli w haśle wystąpiła co najmniej jedna duża litera to mianownik zwiększamy o liczbę dużych liter w alfabetcie :)
            if (upperCaseCount > 0) alphabetSize += 26;

            // jeżeli w haśle wystąpił co najmniej jeden znak specialny to
            // mianownik powiększamy o liczbę teoretycznie dozwolonych znaków specjalnych
            //              (33 to ' !"#$%&'()*+,-./:;<=>?@[]^_`{|}~')
            if (specialCount > 0) alphabetSize += 33;
            
            // jeżeli w haśle wystąpiła co najmniej jeda cyfra to mianownik zwiększamy o ilość możliwych cyfr
            if (digitCount > 0) alphabetSize += 10;
                        
            // zwracamy czym silniejsze hasło tym wyższa wartość
            return password.Length * Math.Log(alphabetSize, 2);
        }
    }
}
