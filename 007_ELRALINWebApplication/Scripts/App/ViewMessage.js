// View / resend messages: the EDI files and XML messages the school has sent, the stored envelope and message
// of one of them (the envelope and an XML message come HTML-encoded), and resend of the ticked ones (not for
// the exam officer, who may only view).
$(function () {
    var examOfficer = $('#message-grid').data('exam-officer') === true;

    function ukDate(value) {
        var match = /\/Date\((-?\d+)\)\//.exec(value || '');
        return match ? new Date(parseInt(match[1], 10)).toLocaleString('en-GB') : value;
    }

    var grid = $('#message-grid').smartGrid({
        url: '/ViewMessage/GetTransactionLogSuccessList',
        key: examOfficer ? null : 'ELRALINTransactionRequestId',
        columns: [
            { field: 'CentreNumber', title: 'Centre' },
            { field: 'AwardingOrganisation', title: 'Awarding organisation' },
            { field: 'TransactionName', title: 'Transaction' },
            { field: 'FileName', title: 'File name' },
            { field: 'ELRALINMessageGuid', title: 'Message id' },
            { field: 'OutgoingSequence', title: 'Sequence', operator: 'eq' },
            { field: 'LastModifiedDate', title: 'Sent', operator: 'eq', filterable: false, template: function (row) { return ukDate(row.LastModifiedDate); } },
            {
                title: '', template: function (row) {
                    return $('<button type="button" class="btn btn-default btn-xs">').text('View').on('click', function () {
                        var isXml = !!row.ELRALINMessageGuid;
                        $.ajax({ url: '/ViewMessage/GetMessageDetails', type: 'POST', dataType: 'json', data: { transactionRequestId: row.ELRALINTransactionRequestId, isXmlFile: isXml } })
                            .done(function (result) {
                                $('#envelope').html(result.Envelope || '');
                                if (isXml) {
                                    $('#message').html(result.Message || '');
                                } else {
                                    $('#message').text(result.Message || '');
                                }
                                $('#message-details').show();
                            });
                    });
                }
            }
        ]
    });

    $('#resend').on('click', function () {
        var selected = grid.selected();
        $('#error-list, #resend-status').hide().empty();
        if (selected.length === 0) {
            $('#error-list').text('Please tick the messages to resend.').show();
            return;
        }
        $.ajax({ url: '/ViewMessage/ResendMessage', type: 'POST', dataType: 'json', traditional: true, data: { resendRequestIdList: selected } })
            .done(function (result) {
                $.each(result || [], function (i, status) {
                    $('<div>').text(status.Message + ': ' + (status.SuccessStatus ? 'resent' : 'not resent')).appendTo($('#resend-status').show());
                });
                grid.refresh();
            });
    });
});
