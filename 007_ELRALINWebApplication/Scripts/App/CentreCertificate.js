// Import centre certificate: uploads the PFX file with its password and lists the school's centre certificates
// with their status. ImportCentreCertificateController.Save reads the password from the form field's name
// ("file" + password); the business layer reports success under the key "Success" among the errors.
$(function () {
    function ukDate(value) {
        var match = /\/Date\((-?\d+)\)\//.exec(value || '');
        return match ? new Date(parseInt(match[1], 10)).toLocaleString('en-GB') : value;
    }

    function loadList() {
        $.ajax({ url: '/ImportCentreCertificate/SelectAwardingOrganisationCentreList', type: 'POST', dataType: 'json' }).done(function (result) {
            var body = $('#certificate-list tbody').empty();
            $.each(result.SmartGridData || [], function (i, row) {
                var tr = $('<tr>').appendTo(body);
                $.each([row.CentreNumber, row.AONumber, row.Name, ukDate(row.CertificateExpiredDate), ukDate(row.LastModifiedDate), row.Status, row.Message], function (j, value) {
                    $('<td>').text(value || '').appendTo(tr);
                });
            });
        });
    }

    $('#certificate-form').on('submit', function (event) {
        event.preventDefault();
        var file = $('#FileName')[0].files[0];
        var password = $('#Password').val();
        $('#error-list, #success-message').hide().empty();
        if (!file || !password) {
            $('#error-list').text('Please choose the certificate file and enter its password.').show();
            return;
        }

        var data = new FormData();
        data.append('file' + password, file, file.name);
        $.ajax({ url: '/ImportCentreCertificate/Save', type: 'POST', data: data, processData: false, contentType: false, dataType: 'json' })
            .done(function (result) {
                var errors = $('#error-list');
                $.each(result.Errors || [], function (i, error) {
                    $.each(error.ErrorMessages || [], function (j, message) {
                        $('<div>').text(message).appendTo(error.Property === 'Success' ? $('#success-message').show() : errors.show());
                    });
                });
                $('#Password').val('');
                loadList();
            });
    });

    loadList();
});
