// Master page: user name, organisation, role and role switch, and the left menu of the current role.
$(function () {
    function post(url, data) {
        return $.ajax({ url: url, type: 'POST', data: data || {}, dataType: 'json' });
    }

    $(document).ajaxError(function (event, xhr) {
        if (xhr.status === 401) {
            window.location.href = '/Account/LogOn';
        } else if (xhr.getResponseHeader('InternalServerError') && xhr.responseJSON) {
            $('#page-message').text(xhr.responseJSON.Title + ': ' + xhr.responseJSON.Message).show();
        }
    });

    var section = $('body').data('first-level-navigation');

    post('/Home/GetHomepageData').done(function (data) {
        $('#user-name').text(data.FullName || '');
        $('#organisation').text(data.Organisation || '');
        $('#current-role').text(data.Roles);
        $('#user-profile').attr('href', data.Roles === 'SuperUser' ? '/User/UserProfileSuperUser' : '/User/UserProfileSchoolUser');

        var navigation = $('#left-navigation').empty();
        $.each(data.LeftNavigation || [], function (i, menu) {
            var item = $('<li>').attr('data-menu-id', menu.MenuId).appendTo(navigation);
            $('<a>').attr('href', menu.DefaultLink || '#').text(menu.Title).appendTo(item);
            if (menu.Title === section) {
                item.addClass('active');
            }
            if (!menu.DefaultLink) {
                var submenu = $('<ul class="nav nav-stacked submenu">').appendTo(item);
                post('/Menu/GetMenuList', { id: menu.MenuId }).done(function (result) {
                    $.each(result.MenuList || [], function (j, entry) {
                        $('<li>').append($('<a>').attr('href', entry.DefaultLink).text(entry.Title)).appendTo(submenu);
                    });
                });
            }
        });

        if (data.TotalRoles > 1) {
            post('/Home/GetRoleList').done(function (result) {
                var list = $('#role-list').empty();
                $.each(result.Roles || [], function (i, role) {
                    $('<option>').val(role).text(role).prop('selected', role === result.CurrentRole).appendTo(list);
                });
                $('#current-role').hide();
                list.show();
            });
        }
    });

    $('#role-list').on('change', function () {
        post('/Home/UserRoleSelected', { role: $(this).val() }).done(function (result) {
            if (result.SessionUpdated) {
                window.location.href = '/Home/Index';
            }
        });
    });
});
