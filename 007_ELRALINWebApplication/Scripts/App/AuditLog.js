// Audit log: what the users and the application have done, as this role may see it.
$(function () {
    function ukDate(value) {
        var match = /\/Date\((-?\d+)\)\//.exec(value || '');
        return match ? new Date(parseInt(match[1], 10)).toISOString().replace('T', ' ').substr(0, 19) : value;
    }

    $('#audit-log-grid').smartGrid({
        url: '/AuditLog/GetAuditLogList',
        columns: [
            { field: 'LastModifiedDate', title: 'Date', type: 'date', operator: 'eq', template: function (row) { return ukDate(row.LastModifiedDate); } },
            { field: 'Screen', title: 'Screen' },
            { field: 'Description', title: 'Description' },
            { field: 'SchoolName', title: 'School' },
            { field: 'UserName', title: 'User' },
            { field: 'ELRALINRoleType', title: 'Role' }
        ]
    });
});
