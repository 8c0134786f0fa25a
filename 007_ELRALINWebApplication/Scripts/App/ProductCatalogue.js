// Product catalogue: the centre and awarding organisation choice, the five tabs and the pathway tree.
$(function () {
    var pc = window.productCatalogue;
    var form = $('#catalogue-form');

    function post(action, data) {
        return $.ajax({ url: pc.url + action, type: 'POST', data: data || {}, dataType: 'json' });
    }

    function reset(message) {
        pc.awardingOrganisationCentreId = 0;
        $('#product-catalogue').empty();
        $('#catalogue-message').text(message || '').toggle(!!message);
    }

    $('#SelectedCentreId').on('change', function () {
        reset();
        var list = $('#SelectedAwardingOrganisationId').empty();
        post('SelectAwardingOrganisationList', { centreId: $(this).val() }).done(function (result) {
            $.each(result || [], function (i, item) {
                $('<option>').val(item.Value).text(item.Text).appendTo(list);
            });
        });
    });

    $('#SelectedAwardingOrganisationId').on('change', function () {
        reset();
        var id = $(this).val();
        if (!id) {
            return;
        }
        post('CheckProductCatalogueExists', {
            awardingOrganisationCentreId: id,
            awardingOrganisationText: $(this).find('option:selected').text(),
            centreText: $('#SelectedCentreId option:selected').text()
        }).done(function (result) {
            if (!result.success) {
                reset(result.message);
                return;
            }
            pc.awardingOrganisationCentreId = result.ribbon;
            $.get(pc.url + 'ProductCatalogue').done(function (html) {
                $('#product-catalogue').html(html);
                $('#catalogue-tabs a').first().trigger('click');
            });
        });
    });

    // A tab: its filters (a partial view) and its grid.
    $('#product-catalogue').on('click', '#catalogue-tabs a', function (event) {
        event.preventDefault();
        var action = $(this).data('action');
        $('#catalogue-tabs li').removeClass('active');
        $(this).parent().addClass('active');
        $('#catalogue-details').empty();
        var data = action === 'ProductCataloguePathway'
            ? { awardingOrganisationCentreId: pc.awardingOrganisationCentreId }
            : { parameter: pc.awardingOrganisationCentreId };
        $.ajax({ url: pc.url + action, type: 'POST', data: data }).done(function (html) {
            $('#catalogue-tab').html(html);
            pc.loadTabGrid();
        });
    });

    $('#product-catalogue').on('submit', '#catalogue-filters', function (event) {
        event.preventDefault();
        $('#catalogue-details').empty();
        pc.loadTabGrid();
    });

    // The pathway tree: a root node, then each node's children when it is opened.
    function renderNodes(list, nodes) {
        $.each(nodes || [], function (i, node) {
            var item = $('<li>').attr('data-path', node.TreeNodePath).appendTo(list);
            var toggle = $('<a href="#" class="tree-toggle">').text(node.HasChild ? '[+] ' : '').appendTo(item);
            $('<span>').addClass(node.spriteCssClass).text(node.TreeNodeText).appendTo(item);
            if (!node.HasChild) {
                toggle.remove();
            }
        });
    }

    pc.showTree = function (qualificationElementId) {
        var tree = $('<ul class="pathway-tree">');
        $('#pathway-tree').empty().append($('<h4>').text('Pathway tree')).append(tree);
        post('GetRootNode', { awardingOrganisationCentreId: pc.awardingOrganisationCentreId, qualificationElementId: qualificationElementId })
            .done(function (nodes) { renderNodes(tree, nodes); });
    };

    $('#product-catalogue').on('click', '.tree-toggle', function (event) {
        event.preventDefault();
        var item = $(this).parent();
        var children = item.children('ul');
        if (children.length) {
            children.toggle();
            $(this).text(children.is(':visible') ? '[-] ' : '[+] ');
            return;
        }
        $(this).text('[-] ');
        children = $('<ul>').appendTo(item);
        $.ajax({ url: form.data('tree-url'), type: 'POST', dataType: 'json',
                 data: { awardingOrganisationCentreId: pc.awardingOrganisationCentreId, qualificationElementId: item.data('path') } })
            .done(function (nodes) { renderNodes(children, nodes); });
    });
});
