/*
 * Unit tests that need no database. Validation records every error the business layer reports, in
 * order. The grid tests pin the exact SQL text that the sort and filter extensions build,
 * including spacing such as the double space before '='. The account tests reach private static
 * Accounts methods by reflection, call the password policy directly, and check user-name rules
 * through AddSchoolUser by reading back the errors it writes into a Validation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ELRALIN.Business;
using ELRALIN.DataLayer.Common;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The validation dictionary the business layer writes its errors into, as the web helpers hand it over
    /// (a "Success" entry, as the import screen reads it, is no error).
    /// </summary>
    public sealed class Validation : IValidation
    {
        /// <summary>
        /// Keeps every error in the order it arrives, duplicates included, so tests can check keys,
        /// order and counts.
        /// </summary>
        public readonly List<KeyValuePair<string, string>> Errors = new List<KeyValuePair<string, string>>();

        public bool IsValid
        {
            // A Success entry is the only key that keeps the object valid. An empty list is valid
            // too, because All over no items is true.
            get { return Errors.All(e => e.Key == "Success"); }
        }

        public List<string> Messages
        {
            // Only the values, in the order they were added. PasswordErrors compares this list
            // with the expected messages.
            get { return Errors.ConvertAll(e => e.Value); }
        }

        public string this[string key]
        {
            // When a key was added more than once this returns its latest message. When the key is
            // absent, Last throws InvalidOperationException.
            get { return Errors.Last(e => e.Key == key).Value; }
        }

        public void AddError(string key, string errorMessage)
        {
            Errors.Add(new KeyValuePair<string, string>(key, errorMessage));
        }
    }

    /// <summary>
    /// The SQL text the grids send to their procedures (SmartGridSqlExtension).
    /// </summary>
    public class SmartGridSqlTests
    {
        /// <summary>
        /// Builds a single comparison with no Logic and no child Filters.
        /// </summary>
        private static GridFilter Leaf(string field, string op, string value)
        {
            return new GridFilter { Field = field, Operator = op, Value = value };
        }

        [Fact]
        public void OrderByQuotesEachColumnAndSeparatesThemWithCommas()
        {
            // Dir DESC is lower-cased to desc, and a sort with no Dir becomes asc. A ']' inside a
            // column name is doubled so the bracket quoting stays closed, as in User]Name giving
            // [User]]Name].
            var sort = new List<GridSort>
            {
                new GridSort { Field = "LastModifiedDate", Dir = "DESC" },
                new GridSort { Field = "User]Name" }
            };

            Assert.Equal("[LastModifiedDate] desc, [User]]Name] asc", sort.OrderBy());
        }

        [Fact]
        public void StringFiltersAreQuotedEscapedAndAllowNullWhereNegative()
        {
            // A single quote in the value is doubled, so O'Neil becomes 'O''Neil'. The string
            // operators map to = or Like, with % added at the end, the start or both.
            Assert.Equal("(( [QEShortTitle]  = 'O''Neil' ))", Leaf("QEShortTitle", "eq", "O'Neil").WhereClause<Award>());
            Assert.Equal("(( [QEShortTitle] Like 'O''N%' ))", Leaf("QEShortTitle", "startswith", "O'N").WhereClause<Award>());
            Assert.Equal("(( [QEShortTitle] Like '%ab' ))", Leaf("QEShortTitle", "endswith", "ab").WhereClause<Award>());
            Assert.Equal("(( [QEShortTitle] Like '%ab%' ))", Leaf("QEShortTitle", "contains", "ab").WhereClause<Award>());
            // Braces in the value reach the SQL unchanged.
            Assert.Equal("(( [QEShortTitle] Like '%a{b}%' ))", Leaf("QEShortTitle", "contains", "a{b}").WhereClause<Award>());
            // A negative operator also matches null rows, because NOT Like against a null value is
            // not true in SQL.
            Assert.Equal("(( [QEShortTitle] NOT Like '%ab%' ) or ( [QEShortTitle]  is null))", Leaf("QEShortTitle", "doesnotcontain", "ab").WhereClause<Award>());
            // A null value turns eq into an is null test with no comparison.
            Assert.Equal("(( [QEShortTitle]  is null))", Leaf("QEShortTitle", "eq", null).WhereClause<Award>());
        }

        [Fact]
        public void NumberAndFlagFiltersAreQuotedAndNullableOnesAllowNull()
        {
            // Numbers are rounded to the nearest whole number and still quoted: 12.6 gives '13'
            // and -12.6 gives '-13'.
            Assert.Equal("(( [QualificationElementId]  > '13' ))", Leaf("QualificationElementId", "gt", "12.6").WhereClause<Award>());
            Assert.Equal("(( [QualificationElementId]  > '-13' ))", Leaf("QualificationElementId", "gt", "-12.6").WhereClause<Award>());
            Assert.Equal("(( [QualificationElementId]  = '-5' ))", Leaf("QualificationElementId", "eq", "-5").WhereClause<Award>());
            // Here neq and lte also take null rows, while gt and eq on QualificationElementId do
            // not.
            Assert.Equal("(( [GuidedLearningHoursMin]  != '5' ) or ( [GuidedLearningHoursMin]  is null))", Leaf("GuidedLearningHoursMin", "neq", "5").WhereClause<Award>());
            // A flag value is parsed and written back as 'True' or 'False'.
            Assert.Equal("(( [IsRecordDeleted]  = 'True' ))", Leaf("IsRecordDeleted", "eq", "true").WhereClause<Award>());
            // The type argument picks the model whose property types decide the formatting, so
            // Sequence is looked up on ELRALINTransactionLog, not on Award.
            Assert.Equal("(( [Sequence]  <= '42' ) or ( [Sequence]  is null))", Leaf("Sequence", "lte", "42").WhereClause<ELRALINTransactionLog>());
        }

        [Fact]
        public void DateTimeFiltersCoverTheWholeUnitedKingdomDayInUtc()
        {
            // Winter: the UK day is the UTC day.
            Assert.Equal("(( [TransactionDate]  between '2024-01-15 00:00:00' and '2024-01-15 23:59:59'))", Leaf("TransactionDate", "eq", "2024-01-15T00:00:00Z").WhereClause<ELRALINTransactionLog>());
            // On a date-time field, eq becomes a between covering the whole day up to 23:59:59. gt
            // starts after the day's last second, and lt ends before its first second.
            Assert.Equal("(( [TransactionDate]  > '2024-01-15 23:59:59' ))", Leaf("TransactionDate", "gt", "2024-01-15T00:00:00Z").WhereClause<ELRALINTransactionLog>());
            Assert.Equal("(( [TransactionDate]  < '2024-01-15 00:00:00' ))", Leaf("TransactionDate", "lt", "2024-01-15T00:00:00Z").WhereClause<ELRALINTransactionLog>());

            // Summer: the UK day starts at 23:00 UTC the day before.
            Assert.Equal("(( [TransactionDate]  not between '2024-07-14 23:00:00' and '2024-07-15 22:59:59'))", Leaf("TransactionDate", "neq", "2024-07-15T00:00:00Z").WhereClause<ELRALINTransactionLog>());
            Assert.Equal("(( [TransactionDate]  >= '2024-07-14 23:00:00' ))", Leaf("TransactionDate", "gte", "2024-07-15T00:00:00Z").WhereClause<ELRALINTransactionLog>());
        }

        [Fact]
        public void DateOnlyFieldsCompareWithTheDate()
        {
            // Date-only fields drop the time and compare with the bare date, with no UK offset.
            Assert.Equal("(( [AccreditationStartDate]  >= '2024-07-15' ))", Leaf("AccreditationStartDate", "gte", "2024-07-15T00:00:00Z").WhereClause<Award>());
            Assert.Equal("(( [AccreditationStartDate]  < '2024-07-15' ) or ( [AccreditationStartDate]  is null))", Leaf("AccreditationStartDate", "lt", "2024-07-15T00:00:00Z").WhereClause<Award>());
        }

        [Fact]
        public void GroupsJoinTheirFiltersWithTheirLogicAndNest()
        {
            // An outer OR group holds a leaf and an inner and group. Each leaf and each group gets
            // its own parentheses, and Logic is lower-cased in the output.
            var filter = new GridFilter
            {
                Logic = "OR",
                Filters = new List<GridFilter>
                {
                    Leaf("QEShortTitle", "contains", "x"),
                    new GridFilter
                    {
                        Logic = "and",
                        Filters = new List<GridFilter> { Leaf("QualificationElementId", "gte", "1"), Leaf("IsRecordDeleted", "eq", "false") }
                    }
                }
            };

            Assert.Equal(
                "((( [QEShortTitle] Like '%x%' )) or ((( [QualificationElementId]  >= '1' )) and (( [IsRecordDeleted]  = 'False' ))))",
                filter.WhereClause<Award>());
            // A null filter gives an empty string rather than throwing, since an extension method
            // can be called on a null reference.
            Assert.Equal(string.Empty, ((GridFilter)null).WhereClause<Award>());
        }

        [Fact]
        public void UnknownOperatorIsRefused()
        {
            // like is not one of the accepted operator names, which include startswith and
            // contains.
            Assert.Throws<NotSupportedException>(() => Leaf("QEShortTitle", "like", "x").WhereClause<Award>());
        }
    }

    /// <summary>
    /// The account rules of the business layer (no database).
    /// </summary>
    public class DataBusinessTests
    {
        /// <summary>
        /// Finds a private static method of Accounts by name and invokes it with no instance. An
        /// unknown name makes GetMethod return null, so Invoke then throws NullReferenceException.
        /// </summary>
        private static object CallAccounts(string name, params object[] arguments)
        {
            return typeof(ELRALIN.Business.Accounts).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
        }

        private static List<string> PasswordErrors(string password)
        {
            var validation = new Validation();
            ELRALIN.Business.SchoolUser.CheckPasswordPolicy(validation, password);
            return validation.Messages;
        }

        private static List<KeyValuePair<string, string>> UserNameErrors(string userName)
        {
            var validation = new Validation();
            // The valid password and email keep any error on the UserName key alone.
            var user = new Model.SchoolUser { UserName = userName, Password = "Abcdef1@", Email = "a@b.c" };
            ELRALIN.Business.SchoolUser.AddSchoolUser(validation, user, 1, "admin", Guid.NewGuid(), ELRALINRole.SchoolAdministrator, false);
            return validation.Errors;
        }

        [Fact]
        public void PasswordHashIsBase64OfSha1OverSaltThenUnicodePassword()
        {
            // The salt is the second argument, as a Base64 string. The expected hash pins the
            // order named in the test: salt bytes first, then the password's UTF-16 bytes.
            Assert.Equal("ieiAojzb583lRgnJ8c5DCqZUGad=", CallAccounts("EncryptUsingHashedAlgorithm", "Passw0rd@", "AAECAwQFBgcICQoLDA0ODw=="));
        }

        [Fact]
        public void GeneratedPasswordMeetsThePasswordPolicy()
        {
            // GeneratePassword takes no arguments, and its result must produce no policy message.
            Assert.Empty(PasswordErrors((string)CallAccounts("GeneratePassword")));
        }

        [Fact]
        public void PasswordPolicyRefusesShortOddOrIncompletePasswords()
        {
            // Each case breaks exactly one rule, so one message is expected. Ab1@ has four
            // characters, and the second password has 4 + 96 = 100.
            Assert.Equal(new[] { Resource.SchoolPasswordPolicyMinLength }, PasswordErrors("Ab1@"));
            Assert.Equal(new[] { Resource.SchoolPasswordPolicyMaxLength }, PasswordErrors("Ab1@" + new string('x', 96)));
            // The space is outside the allowed characters, even though every character class is
            // present.
            Assert.Equal(new[] { Resource.SchoolPasswordPolicyValidateCharacters }, PasswordErrors("Abc 12@#"));
            // Each missing character class reports its own message, in this order: upper case,
            // digit, special.
            Assert.Equal(
                new[] { Resource.SchoolPasswordPolicyValidateUpperAlphaCharacters, Resource.SchoolPasswordPolicyValidateNumericCharacters, Resource.SchoolPasswordPolicyValidateSpecialCharacters },
                PasswordErrors("abcdefgh"));
            Assert.Equal(new[] { Resource.SchoolPasswordPolicyValidateLowerAlphaCharacters }, PasswordErrors("ABCDEF1@"));
        }

        [Fact]
        public void AddingAUserRefusesBadUserNamesBeforeCreatingIt()
        {
            // jsmit has five characters, one below the minimum of six passed into the message.
            var tooShort = UserNameErrors("jsmit");
            Assert.Equal("UserName", Assert.Single(tooShort).Key);
            Assert.Equal(string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyMinLength, Resource.SchoolUserName, 6), tooShort[0].Value);

            // 51 characters is one over the 50 allowed. A space, as in john smith, fails the
            // character rule instead.
            Assert.Equal(string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyMaxLength, Resource.SchoolUserName, 50), Assert.Single(UserNameErrors(new string('a', 51))).Value);
            Assert.Equal(string.Format(CultureInfo.InvariantCulture, Resource.SchoolUserPolicyValidateCharacters, Resource.SchoolUserName), Assert.Single(UserNameErrors("john smith")).Value);
        }
    }
}
