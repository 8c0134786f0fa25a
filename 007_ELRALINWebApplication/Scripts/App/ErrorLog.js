// Business error log: the errors of the school (of every school for the super user), each with its details page.
$(function () {
    function ukDate(value) {
        var match = /\/Date\((-?\d+)\)\//.exec(value || '');
        return match ? new Date(parseInt(match[1], 10)).toISOString().replace('T', ' ').substr(0, 19) : value;
    }

    $('#error-log-grid').smartGrid({
        url: '/ErrorLog/GetErrorLogList',
        columns: [
            { field: 'LastModifiedDate', title: 'Date', type: 'date', operator: 'eq', template: function (row) { return ukDate(row.LastModifiedDate); } },
            { field: 'Screen', title: 'Screen' },
            { field: 'Centre', title: 'Centre' },
            { field: 'AwardingOrganization', title: 'Awarding organisation' },
            {
                field: 'Description', title: 'Description', template: function (row) {
                    var text = row.Description || '';
                    return $('<a>').attr('href', '/ErrorLog/GetErrorLogDetails?errorLogId=' + row.ErrorLogId)
                        .text(text.length > 120 ? text.substr(0, 120) + '...' : text || 'Details');
                }
            }
        ]
    });
});
