using ELRALIN.Business;
using ELRALIN.Resources;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Log on of an unknown user name through the business layer as the programs call it, against PostgreSQL
    /// behind the SQL Server stand-in.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        [Fact]
        public void UnknownUserNameIsRefusedAndLogged()
        {
            var validation = new Validation();
            Assert.Null(Accounts.GetUserDetailsByUserName(validation, "nosuchdbuser"));
            Assert.Equal(new[] { Resource.IncorrectUserNamePassword }, validation.Messages);
            Assert.Equal("1", DatabaseFixture.Sql("select count(*) from InformationLogs where Message like '%nosuchdbuser%'"));
        }
    }
}
