// Test ping / poll AOs: lists the awarding organisations of the chosen centre and pings or polls the ticked
// ones (PingController.Ping / PollNow), showing each one's feedback and time.
$(function () {
    var centre = $('#SelectedCentreId');
    var body = $('#awarding-organisation-list tbody');

    function loadList() {
        body.empty();
        $('#error-list').hide().empty();
        if (!centre.val()) {
            return;
        }
        $.ajax({ url: '/Ping/GetAwardingOrganisationsByCentreId', type: 'POST', dataType: 'json', data: { centreId: centre.val() } })
            .done(function (result) {
                $.each(result.SmartGridData || [], function (i, ao) {
                    var tr = $('<tr>').attr('data-id', ao.AwardingOrganisationDetailId).appendTo(body);
                    $('<td>').append($('<input type="checkbox" aria-label="Select">').val(ao.AwardingOrganisationDetailId).data('name', ao.Name)).appendTo(tr);
                    $('<td>').text(ao.AONumber).appendTo(tr);
                    $('<td>').text(ao.Name).appendTo(tr);
                    $('<td class="feedback">').appendTo(tr);
                    $('<td class="timestamp">').appendTo(tr);
                });
            });
    }

    function send(action) {
        var ticked = body.find('input:checked');
        if (!centre.val() || ticked.length === 0) {
            $('#error-list').text('Please choose a centre and at least one awarding organisation.').show();
            return;
        }
        $('#error-list').hide().empty();
        $('#ping, #poll-now').prop('disabled', true);
        $.ajax({
            url: '/Ping/' + action, type: 'POST', dataType: 'json', traditional: true,
            data: {
                centreId: centre.val(),
                centreName: centre.find('option:selected').text(),
                awardingOrganisationDetailIdList: ticked.map(function () { return this.value; }).get(),
                names: ticked.map(function () { return $(this).data('name'); }).get().join(',')
            }
        }).done(function (result) {
            $.each(result || [], function (i, answer) {
                var tr = body.find('tr[data-id="' + answer.AwardingOrganisationDetailId + '"]');
                tr.find('.feedback').text(answer.Feedback);
                tr.find('.timestamp').text(answer.Timestamp);
            });
        }).always(function () {
            $('#ping, #poll-now').prop('disabled', false);
        });
    }

    centre.on('change', loadList);
    $('#select-all').on('change', function () {
        body.find('input[type=checkbox]').prop('checked', this.checked);
    });
    $('#ping').on('click', function () { send('Ping'); });
    $('#poll-now').on('click', function () { send('PollNow'); });
    loadList();
});
