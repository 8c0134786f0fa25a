// Transaction log: the school's messages sent and received, and the feedback popup (the stored feedback XML,
// its FB_Feedback items listed through /TransactionLog/GetFeedback).
$(function () {
    function ukDate(value) {
        var match = /\/Date\((-?\d+)\)\//.exec(value || '');
        return match ? new Date(parseInt(match[1], 10)).toISOString().replace('T', ' ').substr(0, 19) : value;
    }

    function openPopup(query) {
        $('#feedback-content').empty().load('/TransactionLog/FeedbackPopup?' + $.param(query), function () {
            var table = $('#feedback-details');
            var xml = table.attr('data-feedback');
            if (xml) {
                $.ajax({ url: '/TransactionLog/GetFeedback', type: 'POST', contentType: 'application/json', dataType: 'json', data: JSON.stringify({ feedback: xml }) })
                    .done(function (result) {
                        $.each(result.SmartGridData || [], function (i, item) {
                            $('<tr>').append($('<td>').text(item.Code || ''), $('<td>').text(item.Severity || ''), $('<td>').text(item.Description || ''))
                                .appendTo(table.find('tbody'));
                        });
                    });
            }
        });
        $('#feedback-popup').modal('show');
    }

    $('#transaction-log-grid').smartGrid({
        url: '/TransactionLog/GetTransactionLogList',
        columns: [
            { field: 'TransactionDate', title: 'Date', type: 'date', operator: 'eq', template: function (row) { return ukDate(row.TransactionDate); } },
            { field: 'CentreNumber', title: 'Centre' },
            { field: 'AwardingOrganisation', title: 'Awarding organisation' },
            { field: 'TransactionName', title: 'Transaction' },
            { field: 'FileName', title: 'File name' },
            { field: 'MessageGuid', title: 'Message id' },
            { field: 'Sequence', title: 'Sequence', operator: 'eq' },
            {
                field: 'Feedback', title: 'Feedback', template: function (row) {
                    if (row.IsFeedbackMessage) {
                        return $('<a href="#">').text('View feedback').toggleClass('text-danger', !!row.IsRedCodeFeedback).on('click', function (event) {
                            event.preventDefault();
                            openPopup({ transactionResponseEnvelopeMessageId: row.ELRALINTransactionMessageId });
                        });
                    }
                    if (row.ELRALINTransactionRequestId && row.ELRALINTransactionMessageId) {
                        return $('<a href="#">').text(row.FeedbackDetails || row.Feedback || 'View message').on('click', function (event) {
                            event.preventDefault();
                            openPopup({ transactionRequestId: row.ELRALINTransactionRequestId, transactionMessageId: row.ELRALINTransactionMessageId });
                        });
                    }
                    return row.TransactionName === 'ProcessRequestProductCatalogue' ? row.FeedbackDetails : row.Feedback;
                }
            }
        ]
    });
});
