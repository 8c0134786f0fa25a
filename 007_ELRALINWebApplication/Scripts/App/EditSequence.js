// Edit outgoing sequence number: choose the centre and awarding organisation, see the last number sent and
// save the number the next message carries.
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
        $('#CurrentSequenceNumber').val('');
        if (aoCentreId) {
            post('/EditSequence/SelectSequenceNumber', { awardingOrganisationCentreId: aoCentreId }).done(function (number) {
                $('#CurrentSequenceNumber').val(number);
            });
        }
    }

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

    $('#edit-sequence-form').on('submit', function (event) {
        event.preventDefault();
        $('#success-message').hide();
        var ao = $('#SelectedAwardingOrganisationId option:selected');
        post('/EditSequence/EditSequenceSave', {
            AwardingOrganisationCentreId: ao.val(),
            ResetSequenceNumber: $('#ResetSequenceNumber').val(),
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
