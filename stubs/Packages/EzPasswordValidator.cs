// Stand-in for the EzPasswordValidator package: the checks the app asks for, done for real.
using System;
using System.Linq;
using EzPasswordValidator.Checks;

namespace EzPasswordValidator.Checks
{
    [Flags]
    public enum CheckTypes
    {
        None = 0,
        Length = 1,
        Numbers = 2,
        Letters = 4,
        Symbols = 8,
        CaseUpperLower = 16
    }
}

namespace EzPasswordValidator.Validators
{
    public class PasswordValidator
    {
        readonly CheckTypes _checks;

        public PasswordValidator(CheckTypes checks) => _checks = checks;

        public int MinLength { get; set; } = 8;
        public int MaxLength { get; set; } = 128;

        /// <summary>
        /// Gives only the verdict; the package's validator also lists which checks passed and which
        /// failed.
        /// </summary>
        public bool Validate(string password)
        {
            password = password ?? "";
            return (!_checks.HasFlag(CheckTypes.Length) || (password.Length >= MinLength && password.Length <= MaxLength))
                && (!_checks.HasFlag(CheckTypes.Numbers) || password.Any(char.IsDigit))
                && (!_checks.HasFlag(CheckTypes.Letters) || password.Any(char.IsLetter))
                && (!_checks.HasFlag(CheckTypes.Symbols) || password.Any(c => !char.IsLetterOrDigit(c)))
                && (!_checks.HasFlag(CheckTypes.CaseUpperLower) || (password.Any(char.IsUpper) && password.Any(char.IsLower)));
        }
    }
}
