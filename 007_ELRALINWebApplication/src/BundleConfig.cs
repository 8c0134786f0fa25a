/*
 * Registers the site's named CSS and JavaScript bundles with the ASP.NET optimization framework,
 * so a view can ask for one virtual path per group of files. RegisterBundles makes a single pass.
 * After a null check it turns CDN use off, then adds one StyleBundle or ScriptBundle per area,
 * each pairing a virtual path with a secondary CDN path and an ordered list of source files.
 * Shared bundles hold the layout's framework styles, jQuery with its plugins, and Kendo, while
 * most of the rest wrap one page script. A view can only render a bundle path after this method
 * has registered it.
 */
using System.Web.Optimization;
using System.Globalization;
using System.Text;
namespace ELRALIN.Web.Application
{
    public static class BundleConfig
    {
        public static void RegisterBundles(BundleCollection bundles)
        {
            // A null collection counts as nothing to register, so the method returns without
            // adding bundles instead of throwing.
            if (bundles == null)
            {
                return;
            }
            // With the format "{0}", string.Format returns its argument unchanged, so each second
            // constructor argument becomes just a file name, e.g. "master.css" gives "master.css".
            // That value is the bundle's CDN path in the (virtualPath, cdnPath) constructor.
            StringBuilder versionString = new StringBuilder("{0}");
            // With UseCdn false the framework serves every bundle from its local virtual path, so
            // rendered tags point at the "~/..." paths rather than the CDN names formatted below.
            bundles.UseCdn = false;
            // In the layout's master stylesheet Bootstrap comes first and Site.css last, so the
            // application's rules sit after the framework and SmartAdmin sheets in the combined
            // output and can override them.
            bundles.Add(new StyleBundle("~/Content/SmartAdmin/css/master",
                string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "master.css")).Include(
                            "~/Content/Bootstrap/bootstrap.min.css",                       
                            "~/Content/SmartAdmin/css/smartadmin-skins.min.css",
                            "~/Content/SmartAdmin/css/font-awesome.min.css",
                            "~/Content/SmartAdmin/css/font-icomoon.min.css",
                            "~/Content/SmartAdmin/css/smartadmin-production.min.css",
                            "~/Content/SmartAdmin/css/smartadmin-production-plugins.min.css",
                            "~/Content/App/Site.css"
                            ));

            // Kendo UI styles are kept apart from the master bundle, and kendooverride.css follows
            // the two stock Kendo sheets so its rules win where selectors match equally.
            bundles.Add(new StyleBundle("~/Content/SmartAdmin/KendoUI/kendoMaster",
                string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "kendoMaster.css")).Include(
                            "~/Content/SmartAdmin/KendoUI/kendo.common.min.css",
                            "~/Content/SmartAdmin/KendoUI/kendo.bootstrap.min.css",
                            "~/Content/SmartAdmin/KendoUI/kendooverride.css"
                            ));
            
            // In the core script bundle, jQuery comes before the jQuery UI, plugin, validation and
            // Bootstrap scripts that depend on it. jquery.validate.override.js follows both
            // validation scripts it builds on, and BrowserCache.js is the one file placed ahead of
            // jQuery.
            bundles.Add(new ScriptBundle("~/Scripts/JQuery/js/master",
                string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "master.js")).Include(
                            "~/Scripts/Cache/BrowserCache.js",
                            "~/Scripts/JQuery/jquery-2.1.1.min.js",
                            "~/Scripts/JQuery/jquery-ui-1.10.3.min.js",
                            "~/Scripts/JQuery/jquery.browser.js",
                            "~/Scripts/JQuery/jquery.json2html.js",
                            "~/Scripts/JQuery/json2html.js",
                            "~/Scripts/JQuery/jquery.validate.min.js",
                            "~/Scripts/JQuery/jquery.validate.unobtrusive.min.js",
                            "~/Scripts/JQuery/jquery.validate.override.js",
                            "~/Scripts/Bootstrap/bootstrap.min.js",
                            "~/Scripts/SmartAdmin/SmartNotification.min.js",
                            "~/Scripts/SmartAdmin/ModalPopup.js",
                            "~/Scripts/JQuery/DateValidate.js"
                            ));

            // Scripts shared across pages: the layout page script together with the select2
            // plugin.
            bundles.Add(new ScriptBundle("~/Scripts/js/common",
                string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "common.js")).Include(
                             "~/Scripts/App/LayoutPage.js",
                             "~/Scripts/SmartAdmin/select2.min.js"
                             ));

            // The logon page has its own style and script bundles. The script bundle's virtual
            // path says login while its CDN name says logon.js, and views must reference the
            // virtual path ~/Scripts/login.
            bundles.Add(new StyleBundle("~/Content/App/logon",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "logon.css")).Include(
                          "~/Content/App/smartlogin.css"
                          ));

            bundles.Add(new ScriptBundle("~/Scripts/login",
                string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "logon.js")).Include(
                            "~/Scripts/App/Login.js"
                            ));

            // From here most bundles wrap a single page script, so a view can reference only the
            // code it needs.
            bundles.Add(new ScriptBundle("~/Scripts/App/User",
                string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "User.js")).Include(
                            "~/Scripts/App/User.js"
                            ));

            bundles.Add(new ScriptBundle("~/Scripts/App/Ping",
               string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "Ping.js")).Include(
                           "~/Scripts/App/Ping.js"
                           ));
            bundles.Add(new ScriptBundle("~/Scripts/App/CentreCertificate",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "Ping.js")).Include(
                          "~/Scripts/App/CentreCertificate.js"
                          ));
            // kendo.all.min.js precedes smartGrid.js, so the grid script runs after the full Kendo
            // library has loaded.
            bundles.Add(new ScriptBundle("~/Scripts/Kendo",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "Kendo.js")).Include(
                          "~/Scripts/SmartAdmin/KendoUI/kendo.all.min.js",
                          "~/Scripts/SmartAdmin/KendoUI/smartGrid.js"
                          ));

            // Three ProductCatalogue scripts are combined into one request, in the listed order:
            // main script, tab grids, then variables.
            bundles.Add(new ScriptBundle("~/Scripts/App/ProductCatalogue",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "ProductCatalogue.js")).Include(
                          "~/Scripts/App/ProductCatalogue.js",
                          "~/Scripts/App/ProductCatalogueTabGrids.js",
                          "~/Scripts/App/ProductCatalogueVariables.js"
                          ));

            bundles.Add(new ScriptBundle("~/Scripts/App/SubmitRequest",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "SubmitRequest.js")).Include(
                          "~/Scripts/App/SubmitRequest.js"
                          ));
            bundles.Add(new ScriptBundle("~/Scripts/App/School",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "SelectSchool.js")).Include(
                          "~/Scripts/App/SelectSchool.js"
                          ));
            bundles.Add(new ScriptBundle("~/Scripts/App/TransactionLog",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "TransactionLog.js")).Include(
                          "~/Scripts/App/TransactionLog.js"
                          ));

            bundles.Add(new ScriptBundle("~/Scripts/App/Configuration",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "Configuration.js")).Include(
                          "~/Scripts/App/Configuration.js"
                          ));

            bundles.Add(new ScriptBundle("~/Scripts/App/AuditLog",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "AuditLog.js")).Include(
                          "~/Scripts/App/AuditLog.js"
                          ));

            bundles.Add(new ScriptBundle("~/Scripts/App/ErrorLog",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "ErrorLog.js")).Include(
                          "~/Scripts/App/ErrorLog.js"
                          ));

            bundles.Add(new ScriptBundle("~/Scripts/App/ViewMessage",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "ViewMessage.js")).Include(
                          "~/Scripts/App/ViewMessage.js"
            ));

            bundles.Add(new StyleBundle("~/Content/SmartAdmin/css/Widget",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "Widget.css")).Include(
                            "~/Content/SmartAdmin/css/Dashboard.css"
                            ));

            // The widget script bundle pairs jarvis.widget.js with prg-brd.js, and the Widget
            // style bundle above carries Dashboard.css.
            bundles.Add(new ScriptBundle("~/Scripts/SmartAdmin/js/Widget",
                string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "Widget.js")).Include(
                            "~/Scripts/SmartAdmin/jarvis.widget.js",
                            "~/Scripts/App/prg-brd.js"
            ));


            // Widget-specific scripts live one folder deeper, under Scripts/App/Widget, and the
            // bundle's virtual path mirrors that nesting.
            bundles.Add(new ScriptBundle("~/Scripts/App/js/Widget/EdiNotification",
              string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "EdiNotification.js")).Include(
                          "~/Scripts/App/Widget/EdiNotification/EdiNotification.js"
                          ));

            bundles.Add(new ScriptBundle("~/Scripts/App/EditSequence",
               string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "EditSequence.js")).Include(
                           "~/Scripts/App/EditSequence.js"
                           ));

            bundles.Add(new ScriptBundle("~/Scripts/App/EditIncomingSequence",
               string.Format(CultureInfo.InvariantCulture, versionString.ToString(), "EditIncomingSequence.js")).Include(
                           "~/Scripts/App/EditIncomingSequence.js"
                           ));
        }
    }
}
