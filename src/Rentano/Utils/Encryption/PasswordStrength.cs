namespace Rentano.Utils.Encryption
{
    /// <summary>
    /// Siła hasła wyliczona przez <see cref="PasswordChecker"/>
    /// </summary>
    public enum PasswordStrength
    {
        VeryWeak,
        Weak,
        Moderate,
        Strong,
        VeryStrong
    }
}
