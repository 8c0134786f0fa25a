// Manage users: the user grid with delete, unlock, activate and deactivate, and the add / edit / profile form.
function showUserErrors(errorList) {
    var box = $('#error-list').empty();
    $.each(errorList || [], function (i, error) {
        $.each(error.ErrorMessages || [], function (j, message) {
            $('<div>').text(message).appendTo(box);
        });
    });
    box.toggle(box.children().length > 0);
}

function saveSchoolUser(url, done) {
    $('#success-message').hide();
    $.ajax({ url: url, type: 'POST', dataType: 'json', data: $('#user-form').serialize() }).done(function (result) {
        showUserErrors(result.Errors);
        if (result.IsValid) {
            done();
        }
    });
}

function AddSchoolUser() {
    saveSchoolUser('/User/Add', function () {
        window.location.href = '/User/Index/1';
    });
}

function EditSchoolUser() {
    saveSchoolUser('/User/Edit', function () {
        if ($('#user-form').data('profile')) {
            $('#success-message').show();
        } else {
            window.location.href = '/User/Index/2';
        }
    });
}

$(function () {
    showUserErrors($('#user-form').data('errors'));

    if (!$('#user-grid').length) {
        return;
    }

    var roles = $('#user-grid').data('roles');
    var grid = $('#user-grid').smartGrid({
        url: '/User/GetSchoolUserList',
        key: 'UserId',
        columns: [
            {
                field: 'UserName', title: 'User name', template: function (user) {
                    return $('<a>').attr('href', '/User/Edit/' + user.UserId).text(user.UserName);
                }
            },
            { field: 'Forename', title: 'Forename' },
            { field: 'Surname', title: 'Surname' },
            { field: 'Email', title: 'E-mail' },
            {
                field: 'Role', title: 'Role', filterable: false, template: function (user) {
                    return $.map((user.Role || '').split(','), function (id) { return roles[id] || id; }).join(', ');
                }
            },
            { field: 'Status', title: 'Status' }
        ]
    });

    $('.user-action').on('click', function () {
        var button = $(this);
        var userIds = grid.selected();
        $('#user-message, #done-message').hide();
        if (!userIds.length) {
            showUserErrors([{ ErrorMessages: ['Select one or more users first.'] }]);
            return;
        }
        $.ajax({ url: button.data('url'), type: 'POST', dataType: 'json', data: { userIds: userIds.join(',') } }).done(function (result) {
            showUserErrors(result.Errors);
            if (result.Result) {
                $('#done-message').text(button.data('done')).show();
            }
            grid.refresh();
        });
    });
});
