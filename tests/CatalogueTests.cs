/*
 * Checks the catalogue and submit-request actions by posting forms or grid JSON through a
 * logged-on WebSession and matching the raw response text. The constructor seeds Data only when
 * awarding organisation 72 is missing, so it lands once per database even though xunit builds the
 * class anew for each test. Centre and Element turn the readable names of the seed ("72001/72",
 * "W1") into database ids at run time. GridPost and List shape grid calls, and AoqeIds reduces a
 * grid response to a comma list of AoqeId values that the tests compare.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// The product catalogue and submit-request screens over HTTP (the app of WebApplicationFixture), on
    /// catalogue rows inserted here: awarding organisation 72 linked to centres 72001 and 72002 of school 1,
    /// schemes S1 (GCSE, June 2027) and S2 (A Level, November 2027), award W1, learning unit L1, assessable X1
    /// and pathway P1 (children L1 and X1) for 72001/72, and scheme S9 for 72002/72.
    /// </summary>
    [Collection("Web")]
    public class CatalogueTests
    {
        /// <summary>
        /// The grid state for page 1 of 20 rows with no sort and no filter. Every seeded list fits
        /// on that one page.
        /// </summary>
        private const string Grid = "{\"Page\":1,\"PageSize\":20,\"Sort\":[],\"Filter\":null}";
        /// <summary>
        /// The cross join links both centres to both organisations 01 and 72, giving four
        /// AwardingOrganisationCentres rows. Only the 72 links get catalogue elements, so 72001/01
        /// has none. In the view, name is "centre/AO" and centre is
        /// "CentreId,AwardingOrganisationCentreId", the value the centre drop-downs post. Every
        /// element gets one availability: S2 in November 2027 and the rest in June 2027. The
        /// temporary table qe maps each AoqeId to its element id.
        /// </summary>
        private const string Data = @"
insert into AwardingOrganisations (AONumber, Name) values ('72', 'Catalogue Board 72');
insert into AwardingOrganisationDetails (AwardingOrganisationId, EndPoint) select AwardingOrganisationId, 'http://127.0.0.1:18080/72/' from AwardingOrganisations where AONumber = '72';
insert into Centres (ELRALINSchoolId, CentreNumber) values (1, '72001'), (1, '72002');
insert into AwardingOrganisationCentres (ELRALINSchoolId, CentreId, AwardingOrganisationDetailId)
  select 1, c.CentreId, d.AwardingOrganisationDetailId from Centres c, AwardingOrganisationDetails d join AwardingOrganisations o using (AwardingOrganisationId)
  where c.CentreNumber in ('72001', '72002') and o.AONumber in ('01', '72');
create view CatalogueTestCentres as
  select a.AwardingOrganisationCentreId as id, c.CentreNumber || '/' || o.AONumber as name, c.CentreId || ',' || a.AwardingOrganisationCentreId as centre
  from AwardingOrganisationCentres a join Centres c using (CentreId) join AwardingOrganisationDetails d using (AwardingOrganisationDetailId)
  join AwardingOrganisations o using (AwardingOrganisationId);
insert into QualificationElements (AwardingOrganisationCentreId, AoqeId, QualificationElementType, QEShortTitle, QualificationElementTitle, QualificationType)
  select (select id from CatalogueTestCentres where name = x.n), x.a, x.t, x.s, x.s || ' title', x.q from (values
    ('72001/72', 'S1', 'Scheme', 'Maths scheme', 'GCSE'), ('72001/72', 'S2', 'Scheme', 'Physics scheme', 'A Level'),
    ('72001/72', 'W1', 'Award', 'Maths award', null), ('72001/72', 'L1', 'Learning Unit', 'Algebra unit', null),
    ('72001/72', 'X1', 'Assessable', 'Algebra paper', null), ('72001/72', 'P1', 'Pathway', 'Core pathway', null),
    ('72002/72', 'S9', 'Scheme', 'Other centre scheme', 'GCSE')) as x(n, a, t, s, q);
create temporary table qe as select QualificationElementId as id, AoqeId as a from QualificationElements;
insert into QEAwards (QualificationElementId, AwardType) select id, 'Certificate' from qe where a = 'W1';
insert into QEPathways (QualificationElementId, MinimumUnitSelection, MaximumUnitSelection) select id, 1, 2 from qe where a = 'P1';
insert into QERelationships (ParentQualificationElementId, ChildQualificationElementId, RelationshipType)
  select p.id, c.id, 'Contains' from qe p join qe c on (p.a, c.a) in (('S1', 'W1'), ('W1', 'P1'), ('P1', 'L1'), ('P1', 'X1'));
insert into QEAvailabilities (QualificationElementId, SeriesLabel, QeaEffectiveStartDateTime)
  select id, case when a = 'S2' then 'November 2027' else 'June 2027' end, '2027-01-01' from qe;
insert into QEPreferences (QualificationElementId, QEPartyIdCreator, QEPreference) select id, 'AO72', 'Paper copies' from qe where a = 'W1';
insert into QELearnerIdentifiers (QualificationElementId, QEPartyRRReferenceType, QELearnerIdMandatory) select id, 'ULN', true from qe where a = 'W1';
insert into QualificationElementGrades (QualificationElementId, Grade, Description) select id, 'A', 'Top grade' from qe where a = 'W1';
insert into QEAvailabilityKeyEvents (QEAvailabilityId, KeyEventName, KeyEventStartDateTime)
  select v.QEAvailabilityId, 'Entries', '2027-02-01' from QEAvailabilities v join qe on qe.id = v.QualificationElementId where qe.a = 'W1';
insert into QEAvailabilityKeyEventFees (QEAvailabilityKeyEventId, FeePeriodTitle, FeeAmount) select QEAvailabilityKeyEventId, 'On time', 42.50 from QEAvailabilityKeyEvents;
insert into QEAvailabilityMaximumMarks (QEAvailabilityId, QEOutcomeValueType, QEAvailabilityMaximumMark)
  select v.QEAvailabilityId, 'Raw mark', 80 from QEAvailabilities v join qe on qe.id = v.QualificationElementId where qe.a = 'W1';
insert into QEAMaxMarkGradeBoundaries (QEAvailabilityMaximumMarkId, QEGrade, GradeBoundaryLowerLimit) select QEAvailabilityMaximumMarkId, 'A', 64 from QEAvailabilityMaximumMarks;
insert into QEAvailabilityAssessmentMaterials (QEAvailabilityId, MaterialId, MaterialName)
  select v.QEAvailabilityId, 'M1', 'Formula sheet' from QEAvailabilities v join qe on qe.id = v.QualificationElementId where qe.a = 'W1';
";

        private readonly WebApplicationFixture web;
        private readonly WebSession session;

        public CatalogueTests(WebApplicationFixture web)
        {
            this.web = web;
            session = new WebSession(web);
            // Seeding Data a second time would duplicate its rows, and its create view would fail
            // because the view already exists.
            if (web.Sql("select count(*) from AwardingOrganisations where AONumber = '72'") == "0")
            {
                web.Sql(Data);
            }

            // Each test instance has a new session, so it logs on again and checks the log-on
            // result before any screen call.
            Assert.Contains("\"isValid\":true", session.LogOn("webcatalogue", WebApplicationFixture.FirstPassword));
        }

        private string Centre(string name)
        {
            // Returns the AwardingOrganisationCentreId for a view name as text. For example,
            // Centre("72001/72") gives the id of centre 72001's link to organisation 72.
            return web.Sql("select id from CatalogueTestCentres where name = '" + name + "'");
        }

        private string Element(string aoqeId)
        {
            // Looks up the element by AoqeId alone, without the centre. The AoqeId values in Data
            // are distinct.
            return web.Sql("select QualificationElementId from QualificationElements where AoqeId = '" + aoqeId + "'");
        }

        /// <summary>A grid action as smartGrid.js calls it: the screen's values in the query, the grid state as JSON.</summary>
        private string GridPost(string path, string grid = Grid)
        {
            // The grid state goes as the JSON body, while the path already carries the screen's
            // own values in its query string.
            return session.PostJson(path, grid);
        }

        private static string AoqeIds(string json)
        {
            // Collects every "AoqeId":"…" value in the order the rows come back. Two rows S1 then
            // S2 give "S1,S2", and an empty grid gives an empty string.
            return string.Join(",", Regex.Matches(json, "\"AoqeId\":\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        private string List(string action, string query)
        {
            // Always scopes the list to 72001/72, then appends the caller's filter values.
            return GridPost("/Catalogue/" + action + "?awardingOrganisationCentreId=" + Centre("72001/72") + "&" + query);
        }

        [Fact]
        public void CentreAndAwardingOrganisationChoiceTellsWhenThereIsNoCatalogue()
        {
            // The centre value has the "CentreId,AwardingOrganisationCentreId" form from the view.
            // The reply must list both organisations linked to centre 72001.
            string organisations = session.Post("/Catalogue/SelectAwardingOrganisationList", "centreId=" + web.Sql("select centre from CatalogueTestCentres where name = '72001/72'"));
            Assert.Contains("\"Text\":\"Awarding Organisation 01\",\"Value\":\"" + Centre("72001/01") + "\"", organisations);
            Assert.Contains("\"Text\":\"Catalogue Board 72\",\"Value\":\"" + Centre("72001/72") + "\"", organisations);

            // 72001/01 has a link but no QualificationElements, so the check fails with the centre
            // number and organisation name in the message. The 72 link succeeds and returns its id
            // as the ribbon.
            Assert.Equal("{\"success\":false,\"message\":\"No product catalogue exists for centre 72001 and awarding organisation Awarding Organisation 01.\"}",
                session.Post("/Catalogue/CheckProductCatalogueExists", "awardingOrganisationCentreId=" + Centre("72001/01") + "&awardingOrganisationText=Awarding+Organisation+01&centreText=72001"));
            Assert.Equal("{\"success\":true,\"ribbon\":" + Centre("72001/72") + "}",
                session.Post("/Catalogue/CheckProductCatalogueExists", "awardingOrganisationCentreId=" + Centre("72001/72") + "&awardingOrganisationText=Catalogue+Board+72&centreText=72001"));
        }

        [Fact]
        public void EachTabListsOnlyItsOwnElementTypeForTheChosenCentreAndAwardingOrganisation()
        {
            // The schemes screen fills its drop-downs from the seeded rows, with qualification
            // types such as A Level and series labels such as November 2027.
            string schemes = session.Post("/Catalogue/ProductCatalogueSchemes", "parameter=" + Centre("72001/72"));
            Assert.Contains("<option value=\"A Level\">A Level</option>", schemes);
            Assert.Contains("<option value=\"November 2027\">November 2027</option>", schemes);

            // Blank filter values list everything of the tab's type. Each type yields just its own
            // element.
            Assert.Equal("S1,S2", AoqeIds(List("GetSchemeList", "qualificationType=&seriesLabel=")));
            Assert.Equal("W1", AoqeIds(List("GetAwardList", "seriesLabel=&awardType=")));
            Assert.Equal("L1", AoqeIds(List("GetLearningUnitList", "seriesLabel=")));
            Assert.Equal("X1", AoqeIds(List("GetAssessableList", "seriesLabel=")));
            Assert.Equal("P1", AoqeIds(List("GetQEForPathway", "seriesLabel=")));
            // Only S9 belongs to 72002/72, so this shows that lists are scoped to the chosen
            // centre link.
            Assert.Equal("S9", AoqeIds(GridPost("/Catalogue/GetSchemeList?awardingOrganisationCentreId=" + Centre("72002/72"))));
        }

        [Fact]
        public void FiltersOnATextColumnAndOnTheSeriesReturnJustTheMatchingRows()
        {
            Assert.Equal("S2", AoqeIds(List("GetSchemeList", "seriesLabel=November+2027")));
            Assert.Equal("S1", AoqeIds(List("GetSchemeList", "qualificationType=GCSE")));
            // A series of "All" acts as no series filter. W1 is only available in June 2027, so
            // the November query returns no rows.
            Assert.Equal("W1", AoqeIds(List("GetAwardList", "seriesLabel=All&awardType=Certificate")));
            Assert.Equal(string.Empty, AoqeIds(List("GetAwardList", "seriesLabel=November+2027&awardType=Certificate")));
            // The search ignores case: "MATHS" matches "Maths scheme".
            Assert.Equal("S1", AoqeIds(List("GetSchemeList", "searchPCDetailsForColumn=QEShortTitle&searchTextValue=MATHS")));
            // A search text with an apostrophe still returns a well-formed empty grid with a total
            // of 0.
            Assert.Equal("{\"SmartGridData\":[],\"TotalRecords\":0}", List("GetSchemeList", "searchPCDetailsForColumn=QEShortTitle&searchTextValue=o%27neil"));
            // A grid filter from the JSON state narrows the list: "contains phys" matches only
            // "Physics scheme".
            Assert.Equal("S2", AoqeIds(GridPost("/Catalogue/GetSchemeList?awardingOrganisationCentreId=" + Centre("72001/72"),
                "{\"Page\":1,\"PageSize\":20,\"Sort\":[],\"Filter\":{\"Logic\":\"and\",\"Filters\":[{\"Field\":\"QEShortTitle\",\"Operator\":\"contains\",\"Value\":\"phys\"}]}}")));
            // An equality filter on a numeric column works too: P1's MinimumUnitSelection is 1.
            Assert.Equal("P1", AoqeIds(GridPost("/Catalogue/GetQEForPathway?awardingOrganisationCentreId=" + Centre("72001/72"),
                "{\"Page\":1,\"PageSize\":20,\"Sort\":[],\"Filter\":{\"Logic\":\"and\",\"Filters\":[{\"Field\":\"MinimumUnitSelection\",\"Operator\":\"eq\",\"Value\":\"1\"}]}}")));
        }

        [Fact]
        public void ThePathwayTreeReturnsANodesChildren()
        {
            // The root node's text folds in P1's unit minimum 1 and maximum 2 from QEPathways. Its
            // pathway minimum and maximum are empty because none were seeded.
            string root = session.Post("/Catalogue/GetRootNode", "awardingOrganisationCentreId=" + Centre("72001/72") + "&qualificationElementId=" + Element("P1"));
            string path = Regex.Match(root, "\"TreeNodePath\":\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("\"TreeNodeText\":\"P1 - Core pathway (Unit Min:1 Max:2), (Pathway Min: Max:)\"", root);
            Assert.Contains("\"HasChild\":true", root);

            // The children are fetched with the root's TreeNodePath posted as the element id. Each
            // child's path is that path, "_" and the child's element id.
            string children = session.Post("/Catalogue/GetPathwayTreeData", "awardingOrganisationCentreId=" + Centre("72001/72") + "&qualificationElementId=" + path);
            Assert.Contains("\"TreeNodePath\":\"" + path + "_" + Element("L1") + "\",\"TreeNodeDisplayId\":\"L1\",\"spriteCssClass\":\"fa fa-L\",\"HasChild\":false", children);
            Assert.Contains("\"TreeNodeDisplayId\":\"X1\"", children);
            // P1 contains exactly L1 and X1, so two TreeNodeId entries appear.
            Assert.Equal(2, Regex.Matches(children, "TreeNodeId").Count);
        }

        [Fact]
        public void TheDetailGridsShowAnElementsRelationsAvailabilityAndGrades()
        {
            // Some detail actions take qualificationElementId and others qeParentId, so the test
            // builds both query strings for W1.
            string ids = "awardingOrganisationCentreId=" + Centre("72001/72") + "&qualificationElementId=" + Element("W1");
            string parent = "awardingOrganisationCentreId=" + Centre("72001/72") + "&qeParentId=" + Element("W1");
            Assert.Contains("<h3>W1 - Maths award</h3>", session.Post("/Catalogue/DisplayAwardGeneralDetails", "AoqeId=W1&QEShortTitle=Maths+award&AwardType=Certificate"));
            Assert.Equal("P1", AoqeIds(GridPost("/Catalogue/GetQERelationshipList?" + parent)));
            Assert.Contains("\"QEPartyRRReferenceType\":\"ULN\",\"QELearnerIdMandatory\":true", GridPost("/Catalogue/GetQELearnerIdentifierList?" + parent));
            Assert.Contains("\"QEPreference\":\"Paper copies\"", GridPost("/Catalogue/GetQEPreferenceList?" + parent));
            Assert.Contains("\"Grade\":\"A\",\"Description\":\"Top grade\"", GridPost("/Catalogue/GetQEGradeRangeList?" + ids));

            string availability = GridPost("/Catalogue/GetQEAvailability?seriesLabel=&" + ids);
            Assert.Contains("\"SeriesLabel\":\"June 2027\"", availability);
            // W1 has a single availability, so the first QEAvailabilityId in the response is its
            // only one. The key-event, fee, mark and boundary grids below hang off that id.
            string availabilityId = Regex.Match(availability, "\"QEAvailabilityId\":(\\d+)").Groups[1].Value;
            Assert.Contains("\"KeyEventName\":\"Entries\"", GridPost("/Catalogue/GetQEAvailabilityKeyEvent?availabilityId=" + availabilityId + "&" + ids));
            // The fee of 42.50 must keep both decimal places in the JSON.
            Assert.Contains("\"FeeAmount\":42.50", GridPost("/Catalogue/GetQEAvailabilityKeyEventFee?availabilityId=" + availabilityId + "&" + ids));
            Assert.Contains("\"QEAvailabilityMaximumMark\":80", GridPost("/Catalogue/GetQEMaximumMarks?availabilityId=" + availabilityId + "&" + ids));
            Assert.Contains("\"QEGrade\":\"A\",\"GradeBoundaryLowerLimit\":64", GridPost("/Catalogue/GetQEGradeBoundary?availabilityId=" + availabilityId + "&" + ids));
            Assert.Contains("\"MaterialName\":\"Formula sheet\"", GridPost("/Catalogue/GetQEAssessmentMaterialList?qeAvailabilityId=" + availabilityId + "&" + parent));
        }

        [Fact]
        public void SubmitRequestQueuesARequestAndListsItWithItsStatusButRefusesOneWithoutACentre()
        {
            // An empty SelectedCentreId is refused with a property error, and the check that
            // follows confirms nothing was queued for 72002/72.
            Assert.Equal("{\"IsValid\":false,\"ErrorList\":[{\"Property\":\"SelectedCentreId\",\"Id\":\"SelectedCentreId\",\"ErrorMessages\":[\"Centre is required.\"]}]}",
                session.Post("/SubmitRequest/SubmitRequestSave", "SelectedCentreId=&SelectedAwardingOrganisationId=" + Centre("72002/72")));
            Assert.Equal("0", web.Sql("select count(*) from ELRALINRequests where AwardingOrganisationCentreId = " + Centre("72002/72")));

            string centre = web.Sql("select centre from CatalogueTestCentres where name = '72002/72'");
            // Before any request exists, the organisation row carries null Feedback and Timestamp.
            Assert.Contains("\"AONumber\":\"72\",\"Feedback\":null,\"Timestamp\":null,\"AwardingOrganisationCentreId\":" + Centre("72002/72"),
                session.Post("/SubmitRequest/SelectAwardingOrganisationList", "centreId=" + centre));
            Assert.Equal("{\"IsValid\":true,\"ErrorList\":[]}",
                session.Post("/SubmitRequest/SubmitRequestSave", "SelectedCentreId=" + centre + "&SelectedAwardingOrganisationId=" + Centre("72002/72")));

            // The request list shows the centre number, the identifier type NCN (HCN) and the
            // queued-for-sending feedback of the new request.
            Assert.Contains("\"CentreNumber\":\"72002\",\"Name\":\"Catalogue Board 72\",\"AONumber\":\"72\",\"IdentifierType\":\"NCN (HCN)\",\"IdentifierValue\":\"72002\","
                + "\"Feedback\":\"Request submitted and queued for sending.\",\"TransactionType\":\"ProcessRequestProductCatalogue\"", GridPost("/SubmitRequest/GetRequestList"));
            // The expected "1|f" means one request row whose IsSent is still false: it was queued
            // but not sent.
            Assert.Equal("1|f", web.Sql("select count(*), bool_or(IsSent) from ELRALINRequests where AwardingOrganisationCentreId = " + Centre("72002/72")));
        }
    }
}
