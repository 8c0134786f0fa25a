// Submit ELRALIN request: choose a centre and one of its awarding organisations, queue a product-catalogue
// request, and list the school's requests with their status.
$(function () {
    function ukDate(value) {
        var match = /\/Date\((-?\d+)\)\//.exec(value || '');
        return match ? new Date(parseInt(match[1], 10)).toLocaleString('en-GB') : value;
    }

    var grid = $('#request-grid').smartGrid({
        url: '/SubmitRequest/GetRequestList',
        columns: [
            { field: 'LastModifiedDate', title: 'Date', filterable: false, template: function (row) { return ukDate(row.LastModifiedDate); } },
            { field: 'CentreNumber', title: 'Centre' },
            { field: 'Name', title: 'Awarding organisation' },
            { field: 'AONumber', title: 'AO number' },
            { field: 'IdentifierType', title: 'Identifier type' },
            { field: 'IdentifierValue', title: 'Identifier' },
            { field: 'TransactionType', title: 'Request' },
            { field: 'Feedback', title: 'Status' }
        ]
    });

    $('#SelectedCentreId').on('change', function () {
        var list = $('#SelectedAwardingOrganisationId');
        list.find('option[value!=""]').remove();
        $.ajax({ url: '/SubmitRequest/SelectAwardingOrganisationList', type: 'POST', data: { centreId: $(this).val() }, dataType: 'json' })
            .done(function (result) {
                $.each(result || [], function (i, ao) {
                    $('<option>').val(ao.AwardingOrganisationCentreId).text(ao.Name).appendTo(list);
                });
            });
    });

    $('#submit-request-form').on('submit', function (event) {
        event.preventDefault();
        $('#success-message, #error-list').hide();
        $.ajax({ url: this.action, type: 'POST', data: $(this).serialize(), dataType: 'json' }).done(function (result) {
            if (result.IsValid) {
                $('#success-message').show();
                grid.refresh();
                return;
            }
            var box = $('#error-list').empty();
            $.each(result.ErrorList || [], function (i, error) {
                $.each(error.ErrorMessages || [], function (j, message) {
                    $('<div>').text(message).appendTo(box);
                });
            });
            box.show();
        });
    });
});
