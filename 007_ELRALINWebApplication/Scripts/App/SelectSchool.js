// Select school: the super user picks the school to work on; the school screens then open for it.
$(function () {
    $('#school-grid').smartGrid({
        url: '/SelectSchool/GetSchools',
        columns: [
            { field: 'LAId', title: 'LA number' },
            { field: 'LAName', title: 'LA name' },
            { field: 'EstablishmentId', title: 'Establishment number' },
            { field: 'EstablishmentName', title: 'School' },
            {
                title: '', template: function (school) {
                    return $('<button type="button" class="btn btn-primary btn-xs">').text('Select').on('click', function () {
                        $.ajax({ url: '/SelectSchool/Select', type: 'POST', dataType: 'json', data: { schoolId: school.ELRALINSchoolId } })
                            .done(function (result) {
                                if (result.Result) {
                                    window.location.href = '/Home/Index';
                                } else {
                                    $('#error-list').text('The school could not be selected.').show();
                                }
                            });
                    });
                }
            }
        ]
    });
});
