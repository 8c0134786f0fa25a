// Edit incoming sequence number: choose the centre and awarding organisation, see the number expected next
// and the pending ones, and save the number expected next (pending messages released or ignored).
$(function () {
    function post(url, data) {
        return $.ajax({ url: url, type: 'POST', dataType: 'json', data: data });
    }

    function showErrors(errorList) {
        var box = $('#error-list').empty();
        $.each(errorList || [], function (i, error) {
            $.each(error.ErrorMessages || [], function (j, message) {
                $('<div>').text(message).appendTo(box);
            });
        });
        box.toggle(box.children().length > 0);
    }

    function loadSequence() {
        var aoCentreId = $('#SelectedAwardingOrganisationId').val();
        $('#ExpectedSequenceNumber, #PendingMessages').val('');
        if (aoCentreId) {
            post('/EditIncomingSequenceNumber/GetSequenceNumbers', { awardingOrganisationCentreId: aoCentreId }).done(function (numbers) {
                $('#ExpectedSequenceNumber').val(numbers.lastExpectedNo);
                $('#PendingMessages').val(numbers.lastPendingNo);
            });
        }
    }

    // This screen has no list of its own: the awarding organisations come from the outgoing sequence screen.
    $('#SelectedCentreId').on('change', function () {
        var list = $('#SelectedAwardingOrganisationId');
        list.find('option[value!=""]').remove();
        loadSequence();
        if (this.value) {
            post('/EditSequence/SelectAwardingOrganisationList', { centreId: this.value }).done(function (organisations) {
                $.each(organisations || [], function (i, ao) {
                    $('<option>').val(ao.AwardingOrganisationCentreId).attr('data-ao-number', ao.AONumber).text(ao.AONumber + ' ' + ao.Name).appendTo(list);
                });
            });
        }
    });

    $('#SelectedAwardingOrganisationId').on('change', loadSequence);

    $('#edit-incoming-sequence-form').on('submit', function (event) {
        event.preventDefault();
        $('#success-message').hide();
        var ao = $('#SelectedAwardingOrganisationId option:selected');
        post('/EditIncomingSequenceNumber/SaveSequence', {
            AwardingOrganisationCentreId: ao.val(),
            ResetSequenceNumber: $('#ResetSequenceNumber').val(),
            IgnorePendingMessages: $('#IgnorePendingMessages').is(':checked'),
            OldSequenceNumber: $('#ExpectedSequenceNumber').val(),
            CentreNumber: $('#SelectedCentreId').val() ? $('#SelectedCentreId option:selected').text() : '',
            AwardingOrganisationNumber: ao.attr('data-ao-number') || ''
        }).done(function (result) {
            showErrors(result.ErrorList);
            if (result.IsValid) {
                $('#success-message').show();
                $('#ResetSequenceNumber').val('');
                loadSequence();
            }
        });
    });
});
