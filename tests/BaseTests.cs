using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security;
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Security;
using ELRALIN.Session;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The rules of the base parts: rights and screen levels (002) over the session (003), the menus,
    /// the model's validation texts (001) and UK time (005).
    /// </summary>
    [Collection("HttpContext")]
    public class BaseTests : IDisposable
    {
        /// <summary>
        /// Starts a request with an empty in-process session, as the web host gives each action.
        /// </summary>
        private static void NewRequest(int roleId, int? schoolId)
        {
            var context = new HttpContext(new HttpRequest(string.Empty, "http://localhost/", string.Empty), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(
                "test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            SessionCache.RoleId = roleId;
            SessionCache.SchoolId = schoolId;
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        [Fact]
        public void SchoolScreenIsRefusedWithoutASchool()
        {
            // A school id of 0 is kept as "no school".
            NewRequest((int)ELRALINRole.SuperUser, 0);
            Assert.Throws<SecurityException>(() => new ScreenLevelAttribute(ScreenLevelType.SchoolLevel).OnActionExecuting(new ActionExecutingContext()));

            // Screens that are not school screens need none, and their errors are logged without one.
            new ScreenLevelAttribute(ScreenLevelType.District).OnActionExecuting(new ActionExecutingContext());
            Assert.Equal(ScreenLevelType.NonSchool, ScreenLevelAttribute.CurrentScreenLevel);

            NewRequest((int)ELRALINRole.SuperUser, 7);
            new ScreenLevelAttribute(ScreenLevelType.ScreenLevel2).OnActionExecuting(new ActionExecutingContext());
            Assert.Equal(ScreenLevelType.School, ScreenLevelAttribute.CurrentScreenLevel);
        }

        [Fact]
        public void MenusFollowTheRoleAndTheSelectedSchool()
        {
            NewRequest((int)ELRALINRole.SuperUser, null);
            Assert.Equal(
                new[] { (int)ELRALINMenu.Home, (int)ELRALINMenu.SystemConfig, (int)ELRALINMenu.SetupUsers, (int)ELRALINMenu.Logs },
                PopulateMenuHelper.GetMasterMenuList((int)ELRALINRole.SuperUser).Select(m => m.MenuId));

            // The exam officer may test a ping but neither configure the school nor import
            // certificates, and only views messages.
            NewRequest((int)ELRALINRole.ExamOfficer, 7);
            Assert.Equal(
                new[] { (int)ELRALINSubmenu.TestPingAOs },
                PopulateMenuHelper.GetNavigationData((int)ELRALINMenu.SchoolConfig, (int)ELRALINRole.ExamOfficer).Select(m => m.MenuId));
            Assert.Equal(
                new[] { "View Messages" },
                PopulateMenuHelper.GetNavigationData((int)ELRALINMenu.Transactions, (int)ELRALINRole.ExamOfficer).Select(m => m.Title));
        }

        [Fact]
        public void ChangePasswordModelReportsEachBrokenRule()
        {
            var model = new ChangePassword { NewPassword = "Pass word1", ConfirmNewPassword = "Password1" };
            var results = new List<ValidationResult>();

            Assert.False(Validator.TryValidateObject(model, new ValidationContext(model), results, true));
            Assert.Equal(
                new[]
                {
                    "Current Password is required.",
                    "The password and confirmation password do not match.",
                    "The password may contain only letters, digits and @#$()%^&*."
                },
                results.Select(r => r.ErrorMessage).OrderBy(m => m, StringComparer.Ordinal));
        }

        [Fact]
        public void UkTimeFollowsBritishSummerTime()
        {
            Assert.Equal(new DateTime(2020, 7, 1, 13, 0, 0), new DateTime(2020, 7, 1, 12, 0, 0, DateTimeKind.Utc).ToUKDateTime());
            Assert.Equal(new DateTime(2020, 1, 15, 12, 0, 0), new DateTime(2020, 1, 15, 12, 0, 0, DateTimeKind.Utc).ToUKDateTime());
        }
    }
}
