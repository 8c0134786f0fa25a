// Log on, forgot password and change password forms: posted with jQuery, answered with JSON.
$(function () {
    function showErrors(errorList) {
        var box = $('#error-list').empty();
        $.each(errorList || [], function (i, error) {
            $.each(error.ErrorMessages || [], function (j, message) {
                $('<div>').text(message).appendTo(box);
            });
        });
        box.toggle(box.children().length > 0);
    }

    function post(form, done) {
        form.on('submit', function (event) {
            event.preventDefault();
            $.ajax({ url: form.attr('action'), type: 'POST', data: form.serialize(), dataType: 'json' })
                .done(function (result) {
                    if (!result) {
                        showErrors([{ ErrorMessages: ['The request could not be completed.'] }]);
                    } else if (result.isValid) {
                        done(result);
                    } else {
                        showErrors(result.errorList);
                    }
                })
                .fail(function (xhr) {
                    var result = xhr.responseJSON;
                    showErrors([{ ErrorMessages: [result && result.Message ? result.Message : 'The request failed.'] }]);
                });
        });
    }

    post($('#logon-form'), function (result) {
        window.location.href = result.redirectTo;
    });

    $('#forgot-password').on('click', function () {
        this.href = '/Account/ForgotPassword?parameter=' + encodeURIComponent($('#UserName').val());
    });

    post($('#forgot-password-form'), function () {
        window.location.href = '/Account/LogOn?parameter=ResetPasswordMailSent';
    });

    post($('#change-password-form'), function () {
        if ($('#change-password-form').data('authenticated')) {
            $('#error-list').hide();
            $('#change-password-form')[0].reset();
            $('#success-message').show();
        } else {
            window.location.href = '/Account/LogOn?parameter=PasswordChangedSuccessfully';
        }
    });
});
