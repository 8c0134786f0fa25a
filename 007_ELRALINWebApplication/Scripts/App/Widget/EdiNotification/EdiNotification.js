// EDI notifications widget of the home page: the EDI files sent and received, the contents of one of them
// and its download.
$(function () {
    function ukDate(value) {
        var match = /\/Date\((-?\d+)\)\//.exec(value || '');
        return match ? new Date(parseInt(match[1], 10)).toISOString().replace('T', ' ').substr(0, 19) : value;
    }

    function showFile(row) {
        var query = {
            FileName: row.FileName, TransactionName: row.TransactionName,
            ELRALINTransactionRequestId: row.ELRALINTransactionRequestId || '',
            ELRALINTransactionResponseEnvelopeEdiId: row.ELRALINTransactionResponseEnvelopeEdiId || ''
        };
        $('#edi-file-details').load('/Widget/EdiFileDetails?' + $.param(query), function () {
            var panel = $('#edi-file');
            $.ajax({ url: panel.data('url'), type: 'POST', dataType: 'json' }).done(function (result) {
                var rows = result.SmartGridData || [];
                if (result.TotalRecords < 0) {
                    panel.find('.panel-body').text('The file could not be read.');
                    return;
                }
                var fields = rows.length ? Object.keys(rows[0]) : [];
                var heading = $('<tr>').appendTo(panel.find('thead'));
                $.each(fields, function (i, field) { $('<th>').text(field).appendTo(heading); });
                $.each(rows, function (i, item) {
                    var tr = $('<tr>').appendTo(panel.find('tbody'));
                    $.each(fields, function (j, field) { $('<td>').text(item[field] === null ? '' : item[field]).appendTo(tr); });
                });
            });
        });
    }

    $('#edi-notification-grid').smartGrid({
        url: '/Widget/GetEdiNotifications',
        pageSize: 5,
        columns: [
            { field: 'TransactionDate', title: 'Date', type: 'date', operator: 'eq', template: function (row) { return ukDate(row.TransactionDate); } },
            { field: 'CentreNumber', title: 'Centre' },
            { field: 'AwardingOrganisation', title: 'Awarding organisation' },
            { field: 'TransactionName', title: 'Type' },
            {
                field: 'FileName', title: 'File name', template: function (row) {
                    if (!row.ELRALINTransactionRequestId && !row.ELRALINTransactionResponseEnvelopeEdiId) {
                        return row.FileName;
                    }
                    return $('<a href="#">').text(row.FileName || '').on('click', function (event) {
                        event.preventDefault();
                        showFile(row);
                    });
                }
            },
            { field: 'TransactionResponseStatus', title: 'Status' },
            { title: 'Errors', template: function (row) { return row.FeedbackDetails; } }
        ]
    });
});
