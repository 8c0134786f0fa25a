/*
 * Builds the navigation menus for a signed-in user from their role and the session.
 * GetMasterMenuList picks a fixed top-level list per role. GetNavigationData builds every submenu
 * entry the role may see and keeps those whose MasterPageMenuId matches the chosen top-level menu.
 * Both read SessionCache at call time: SchoolLevelUser, true when a positive SchoolId is in
 * session, adds school-scoped entries, and the submenu list also checks DefaultLicenseKeyUser. Ids
 * come from the ELRALINMenu and ELRALINSubmenu enums, and titles come from the Resource strings.
 */
using System.Collections.Generic;
using System.Linq;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Session;

namespace ELRALIN.Security
{
    /// <summary>
    /// helper to create menu(s)
    /// </summary>
    public static class PopulateMenuHelper
    {
        /// <summary>
        /// returns the master page menu list
        /// </summary>
        /// <param name="roleId">user role</param>
        /// <returns>master page menu list</returns>
        public static IEnumerable<MasterPageMenu> GetMasterMenuList(int roleId)
        {
            // Starts as null, so a role that matches no case returns null rather than an empty
            // sequence, and callers must handle that.
            IEnumerable<MasterPageMenu> menu = null;
            // roleId is cast without range checking; an int that matches no ELRALINRole value falls
            // through the switch.
            switch ((ELRALINRole)roleId)
            {
                case ELRALINRole.SuperUser:
                    menu = GetSuperUserMenu();
                    break;
                case ELRALINRole.SchoolAdministrator:
                    menu = GetSchoolAdminMenu();
                    break;
                case ELRALINRole.ExamOfficer:
                    menu = GetExamOfficerMenu();
                    break;
            }
            return menu;
        }

        /// <summary>
        /// True only when the session holds a SchoolId greater than zero; null, 0 or a negative
        /// value count as no school selected. It is read on every access, so results follow the
        /// current session.
        /// </summary>
        private static bool SchoolLevelUser
        {
            get
            {
                return SessionCache.SchoolId.HasValue && SessionCache.SchoolId.Value > 0;
            }
        }
        
        /// <summary>
        /// returns the menu list for super user
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<MasterPageMenu> GetSuperUserMenu()
        {
            var list = new List<MasterPageMenu>();
            list.Add(new MasterPageMenu { MenuId = (int)ELRALINMenu.Home, Title = Resource.Home, DefaultLink = "/Home/Index", Class = "fa fa-lg fa-fw fa-home" });
            // Entries left with an empty DefaultLink (SystemConfig, SchoolConfig, Transactions,
            // Logs) are the ones AllSubmenu supplies child entries for.
            list.Add(new MasterPageMenu { MenuId = (int)ELRALINMenu.SystemConfig, Title = Resource.SystemConfig, DefaultLink = "", Class = "fa fa-lg fa-fw fa-gears" });
            list.Add(new MasterPageMenu { MenuId = (int)ELRALINMenu.SetupUsers, Title = Resource.SetupUsers, DefaultLink = "/User/Index", Class = "fa fa-lg fa-fw fa-users" });
            // School-scoped top-level entries appear for the super user only after a school is
            // selected; with no SchoolId the list holds Home, SystemConfig, SetupUsers and Logs.
            if (SchoolLevelUser)
            {
                list.Add(new MasterPageMenu { MenuId = (int)ELRALINMenu.SchoolConfig, Title = Resource.SchoolConfig, DefaultLink = "", Class = "fa fa-lg fa-fw fa-cog" });
                list.Add(new MasterPageMenu { MenuId = (int)ELRALINMenu.Transactions, Title = Resource.Transactions, DefaultLink = "", Class = "fa fa-lg fa-fw fa-exchange" });
                list.Add(new MasterPageMenu { MenuId = (int)ELRALINMenu.Catalogue, Title = Resource.Catalogue, DefaultLink = "/Catalogue/Index", Class = "fa fa-lg fa-fw fa-qrcode" });
            }
            list.Add(new MasterPageMenu { MenuId = (int)ELRALINMenu.Logs, Title = Resource.AuditLog, DefaultLink = "", Class = "fa fa-lg fa-fw fa-file-text-o" });
            return list.AsEnumerable();
        }

        /// <summary>
        /// returns the menu list for school admin user
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<MasterPageMenu> GetSchoolAdminMenu()
        {
            // School administrators get SchoolConfig, Transactions and Catalogue without the
            // SchoolLevelUser check that the super user menu applies, and they never get
            // SystemConfig.
            return new List<MasterPageMenu>
                       {
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Home, Title = Resource.Home, DefaultLink = "/Home/Index", Class = "fa fa-lg fa-fw fa-home" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.SetupUsers, Title = Resource.SetupUsers, DefaultLink = "/User/Index", Class = "fa fa-lg fa-fw fa-users" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.SchoolConfig, Title = Resource.SchoolConfig, DefaultLink = "", Class = "fa fa-lg fa-fw fa-cog" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Transactions, Title = Resource.Transactions, DefaultLink = "", Class = "fa fa-lg fa-fw fa-exchange" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Catalogue, Title = Resource.Catalogue, DefaultLink = "/Catalogue/Index", Class = "fa fa-lg fa-fw fa-qrcode" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Logs, Title = Resource.AuditLog, DefaultLink = "", Class = "fa fa-lg fa-fw fa-file-text-o" }
                       }.AsEnumerable();
        }

        /// <summary>
        /// Holds the same six entries, in the same order, as the school administrator menu;
        /// differences between these roles show up only in AllSubmenu.
        /// </summary>
        private static IEnumerable<MasterPageMenu> GetExamOfficerMenu()
        {
            return new List<MasterPageMenu>
                       {
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Home, Title = Resource.Home, DefaultLink = "/Home/Index", Class = "fa fa-lg fa-fw fa-home" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.SetupUsers, Title = Resource.SetupUsers, DefaultLink = "/User/Index", Class = "fa fa-lg fa-fw fa-users" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.SchoolConfig, Title = Resource.SchoolConfig, DefaultLink = "", Class = "fa fa-lg fa-fw fa-cog" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Transactions, Title = Resource.Transactions, DefaultLink = "", Class = "fa fa-lg fa-fw fa-exchange" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Catalogue, Title = Resource.Catalogue, DefaultLink = "/Catalogue/Index", Class = "fa fa-lg fa-fw fa-qrcode" },
                           new MasterPageMenu { MenuId = (int)ELRALINMenu.Logs, Title = Resource.AuditLog, DefaultLink = "", Class = "fa fa-lg fa-fw fa-file-text-o" }
                       }.AsEnumerable();

        }

        /// <summary>
        /// returns the sub menu
        /// </summary>
        /// <param name="masterId"></param>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static IEnumerable<Menu> GetNavigationData(int masterId, int roleId)
        {
            // AllSubmenu runs immediately and reads the session now, while Where filters lazily
            // when the result is enumerated. For example, masterId 6 (Logs) with a SchoolId set
            // yields ViewAuditLogs, ViewTransactionLogs and ViewBusinessErrorLogs. A roleId that
            // matches no defined role takes the non-SuperUser, non-ExamOfficer branches in
            // AllSubmenu.
            return AllSubmenu((ELRALINRole)roleId).Where(m => m.MasterPageMenuId.Equals(masterId));
        }

        /// <summary>
        /// returns the menu list for sub menu
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Menu> AllSubmenu(ELRALINRole role)
        {
            // Each entry is tagged with the top-level MasterPageMenuId it belongs under. Entries
            // are appended in a fixed order, so filtering by master keeps that order.
            var list = new List<Menu>();
            if (role == ELRALINRole.SuperUser)
            {
                // MISConfigs (56) is used under two masters with different links: here under
                // SystemConfig, and below under SchoolConfig. MenuId alone does not identify an
                // entry.
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.SystemConfig, MenuId = (int)ELRALINSubmenu.SelectSchool, Title = Resource.SelectSchool, DefaultLink = "/SelectSchool/Index" });
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.SystemConfig, MenuId = (int)ELRALINSubmenu.MISConfigs, Title = Resource.MISConfigs, DefaultLink = "/Configuration/SystemConfiguration" });
            }
            // Both school configuration entries need a non-ExamOfficer role and a selected school,
            // so an exam officer's SchoolConfig menu can hold at most the ping entry added next.
            if (role != ELRALINRole.ExamOfficer && SchoolLevelUser)
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.SchoolConfig, MenuId = (int)ELRALINSubmenu.MISConfigs, Title = Resource.MISConfigs, DefaultLink = "/Configuration/SchoolApplicationConfig" });
            }
            if (role != ELRALINRole.ExamOfficer && SchoolLevelUser)
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.SchoolConfig, MenuId = (int)ELRALINSubmenu.ImportCentreCertificates, Title = Resource.ImportCertificates, DefaultLink = "/ImportCentreCertificate/Index" });
            }
            if (SchoolLevelUser)
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.SchoolConfig, MenuId = (int)ELRALINSubmenu.TestPingAOs, Title = Resource.PingPollAO, DefaultLink = "/Ping/Index" });
            }
            // Audit and business error logs are added for every role, with or without a school;
            // transaction logs need a selected school.
            list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Logs, MenuId = (int)ELRALINSubmenu.ViewAuditLogs, Title = Resource.ViewAuditLogs, DefaultLink = "/AuditLog/Index" });
            if (SchoolLevelUser)
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Logs, MenuId = (int)ELRALINSubmenu.ViewTransactionLogs, Title = Resource.ViewTransactionLogs, DefaultLink = "/TransactionLog/Index" });
            }
            list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Logs, MenuId = (int)ELRALINSubmenu.ViewBusinessErrorLogs, Title = Resource.ViewBusinessErrorLogs, DefaultLink = "/ErrorLog/Index" });

            // Exam officers get no SubmitRequest entry, so their Transactions menu holds only the
            // ViewResend entry added at the end.
            if (role != ELRALINRole.ExamOfficer)
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Transactions, MenuId = (int)ELRALINSubmenu.Transactions, Title = Resource.Transactions, DefaultLink = "/SubmitRequest/Index" });
            }

            // Needs all three: the SuperUser role, the DefaultLicenseKeyUser session flag and a
            // selected school. Example: a super user with SchoolId 4 and the flag set sees, under
            // Transactions (4), Transactions, EditSequenceNumber, EditIncomingSequenceNumber, then
            // ViewResend.
            if (role == ELRALINRole.SuperUser && SessionCache.DefaultLicenseKeyUser && SchoolLevelUser)
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Transactions, MenuId = (int)ELRALINSubmenu.EditSequenceNumber, Title = Resource.EditSequenceNumber, DefaultLink = "/EditSequence/Index" });
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Transactions, MenuId = (int)ELRALINSubmenu.EditIncomingSequenceNumber, Title = Resource.EditIncomingSequenceNumber, DefaultLink = "/EditIncomingSequenceNumber/Index" });
            }

            // Every role gets a ViewResend entry pointing at the same link. Only the title
            // differs: ViewMessages for exam officers and ViewResendMessages for other roles.
            if (role == ELRALINRole.ExamOfficer)
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Transactions, MenuId = (int)ELRALINSubmenu.ViewResend, Title = Resource.ViewMessages, DefaultLink = "/ViewMessage/Index" });
            }
            else
            {
                list.Add(new Menu { MasterPageMenuId = (int)ELRALINMenu.Transactions, MenuId = (int)ELRALINSubmenu.ViewResend, Title = Resource.ViewResendMessages, DefaultLink = "/ViewMessage/Index" });
            }
            return list.AsEnumerable();
        }
    }
}
