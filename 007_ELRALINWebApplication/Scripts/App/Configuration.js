// System and school configuration: each panel is a form saved on its own; the answer is {success, errors}.
$(function () {
    $('.configuration-form').on('submit', function (event) {
        event.preventDefault();
        var form = $(this);
        form.find('.form-saved').hide();
        $.ajax({ url: form.data('url'), type: 'POST', dataType: 'json', data: form.serialize() }).done(function (result) {
            var box = form.find('.form-errors').empty();
            $.each(result.errors || [], function (i, error) {
                $.each(error.ErrorMessages || [], function (j, message) {
                    $('<div>').text(message).appendTo(box);
                });
            });
            box.toggle(box.children().length > 0);
            form.find('.form-saved').toggle(result.success === true);
        });
    });

    // School e-mail mode: only the fields of the chosen mode are shown.
    function showMode() {
        var mode = $('input[name="schoolEmailProvider.SelectedEmailIntegrationMode"]:checked').val();
        $('.mode-smtp').toggle(mode === '1');
        $('.mode-amazon').toggle(mode === '2');
    }
    $('input[name="schoolEmailProvider.SelectedEmailIntegrationMode"]').on('change', showMode);
    showMode();
});
