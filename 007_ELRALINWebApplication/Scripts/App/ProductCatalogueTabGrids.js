// Product catalogue: the grid of each tab (with its filters) and the detail grids of a qualification
// element (general details, relationships, learner identifiers, preferences, availability with its key
// events, fees, maximum marks, grade boundaries and assessment material, and grades).
(function ($) {
    var pc = window.productCatalogue = window.productCatalogue || {};

    function text(field, title) {
        return { field: field, title: title };
    }

    function number(field, title) {
        return { field: field, title: title, filterable: false };
    }

    function date(field, title) {
        return { field: field, title: title, filterable: false, template: function (row) { return pc.date(row[field]); } };
    }

    function link(title, click) {
        return { title: '', filterable: false, template: function (row) {
            return $('<a href="#">').text(title).on('click', function (event) {
                event.preventDefault();
                click(row);
            });
        } };
    }

    function query(data) {
        return '?' + $.param(data);
    }

    // The tab grids: the list action, the element id's field and the columns of each element type.
    var tabs = {
        Scheme: { id: 'QEId', columns: [text('AoqeId', 'AOQE Id'), text('QEShortTitle', 'Short title'), text('QETitle', 'Title'),
            text('QualificationType', 'Qualification type'), text('SeriesLabel', 'Series'), date('QEEffectiveVersionDate', 'Effective from')] },
        Award: { id: 'QualificationElementId', columns: [text('AoqeId', 'AOQE Id'), text('QEShortTitle', 'Short title'),
            text('QualificationElementTitle', 'Title'), text('AwardType', 'Award type'), text('AwardLevelType', 'Level')] },
        LearningUnit: { id: 'QualificationElementId', columns: [text('AoqeId', 'AOQE Id'), text('QEShortTitle', 'Short title'),
            text('QualificationElementTitle', 'Title'), text('LearningUnitLevelType', 'Level'), number('MaximumResitsAllowed', 'Maximum resits')] },
        Assessable: { id: 'QualificationElementId', columns: [text('AoqeId', 'AOQE Id'), text('QEShortTitle', 'Short title'),
            text('QualificationElementTitle', 'Title'), text('AssessmentMethodType', 'Assessment method'), number('TimeAllowedMinutes', 'Minutes')] },
        Pathway: { id: 'QualificationElementId', columns: [text('AoqeId', 'AOQE Id'), text('QEShortTitle', 'Short title'),
            text('QualificationElementTitle', 'Title'), number('MinimumUnitSelection', 'Min units'), number('MaximumUnitSelection', 'Max units')] }
    };

    pc.loadTabGrid = function () {
        var filters = $('#catalogue-filters');
        var type = filters.data('type');
        var tab = tabs[type];
        var columns = [link('Details', function (row) { showDetails(type, row[tab.id], row); })];
        if (type === 'Pathway') {
            columns.push(link('Tree', function (row) { pc.showTree(row.QualificationElementId); }));
        }
        $('#pathway-tree').empty();
        $('#catalogue-grid').smartGrid({
            url: pc.url + filters.data('list') + query({ awardingOrganisationCentreId: pc.awardingOrganisationCentreId }) + '&' + filters.serialize(),
            columns: columns.concat(tab.columns)
        });
    };

    function section(title) {
        var grid = $('<div>');
        $('#catalogue-details').append($('<h4>').text(title)).append(grid);
        return grid;
    }

    function showDetails(type, qualificationElementId, row) {
        var aoCentreId = pc.awardingOrganisationCentreId;
        var details = $('#catalogue-details').empty();
        $.ajax({ url: pc.url + 'Display' + type + 'GeneralDetails', type: 'POST', data: pc.form(row) }).done(function (html) {
            details.prepend(html);
        });
        var parent = query({ awardingOrganisationCentreId: aoCentreId, qeParentId: qualificationElementId });
        section('Relationships').smartGrid({ url: pc.url + 'GetQERelationshipList' + parent, columns: [text('AoqeId', 'AOQE Id'),
            text('QEChildShortTitle', 'Short title'), text('QualificationElementType', 'Type'), text('RelationshipType', 'Relationship'),
            text('RelationshipRuleType', 'Rule')] });
        section('Learner identifiers').smartGrid({ url: pc.url + 'GetQELearnerIdentifierList' + parent, columns: [
            text('QEPartyRRReferenceType', 'Reference type'), { field: 'QELearnerIdMandatory', title: 'Mandatory', filterable: false }] });
        section('Preferences').smartGrid({ url: pc.url + 'GetQEPreferenceList' + parent, columns: [text('QEPartyIdCreator', 'Creator'),
            text('QEPreference', 'Preference')] });
        section('Availability').smartGrid({
            url: pc.url + 'GetQEAvailability' + query({ qualificationElementId: qualificationElementId, awardingOrganisationCentreId: aoCentreId,
                seriesLabel: $('#catalogue-filters [name=seriesLabel]').val() || '' }),
            columns: [link('Show', function (availability) { showAvailability(qualificationElementId, availability.QEAvailabilityId); }),
                text('SeriesLabel', 'Series'), date('QeaEffectiveStartDateTime', 'From'), date('QeaEffectiveEndDateTime', 'To')]
        });
        $('#catalogue-details').append('<div id="availability-details"></div>');
        section('Grades').smartGrid({ url: pc.url + 'GetQEGradeRangeList' + query({ awardingOrganisationCentreId: aoCentreId,
            qualificationElementId: qualificationElementId }), columns: [text('Grade', 'Grade'), text('Description', 'Description'),
            text('Outcome', 'Outcome'), number('Sequence', 'Sequence'), number('PerformancePoints', 'Points')] });
    }

    function showAvailability(qualificationElementId, availabilityId) {
        var aoCentreId = pc.awardingOrganisationCentreId;
        var box = $('#availability-details').empty();
        var ids = query({ qualificationElementId: qualificationElementId, awardingOrganisationCentreId: aoCentreId, availabilityId: availabilityId });
        function grid(title, url, columns) {
            var container = $('<div>');
            box.append($('<h5>').text(title)).append(container);
            container.smartGrid({ url: url, columns: columns });
        }
        grid('Key events', pc.url + 'GetQEAvailabilityKeyEvent' + ids, [text('KeyEventName', 'Key event'), date('KeyEventStartDateTime', 'Start'),
            date('KeyEventEndDateTime', 'End'), text('TimePeriodType', 'Period'), text('KeyEventAdditionalText', 'Notes')]);
        grid('Fees', pc.url + 'GetQEAvailabilityKeyEventFee' + ids, [text('KeyEventName', 'Key event'), text('QEFeeCategoryType', 'Category'),
            text('FeePeriodTitle', 'Period'), date('FeePeriodStartDateTime', 'Start'), date('FeePeriodEndDateTime', 'End'), number('FeeAmount', 'Amount')]);
        grid('Maximum marks', pc.url + 'GetQEMaximumMarks' + ids, [text('QEOutcomeValueType', 'Outcome value type'),
            number('QEAvailabilityMaximumMark', 'Maximum mark')]);
        grid('Grade boundaries', pc.url + 'GetQEGradeBoundary' + ids, [text('QEOutcomeValueType', 'Outcome value type'), text('QEGrade', 'Grade'),
            number('GradeBoundaryLowerLimit', 'Lower limit')]);
        grid('Assessment material', pc.url + 'GetQEAssessmentMaterialList' + query({ awardingOrganisationCentreId: aoCentreId,
            qeParentId: qualificationElementId, qeAvailabilityId: availabilityId }), [text('MaterialId', 'Material'), text('MaterialName', 'Name'),
            text('Source', 'Source'), text('MediumType', 'Medium'), date('ReleaseDate', 'Released')]);
    }
})(jQuery);
