// smartGrid: the application's small grid over its grid actions. It posts SmartGridProperties
// {Page, PageSize, Sort: [{Field, Dir}], Filter: {Logic, Filters: [{Field, Operator, Value}]}} as JSON
// and shows the answer {SmartGridData, TotalRecords} with paging, sorting (click a heading) and a
// filter box per column (Enter applies it).
// Options: url, columns [{field, title, template(row) -> text or jQuery, operator ('contains'), filterable (true),
// type of the filter box ('text'; 'date' for a date column, with operator 'eq')}],
// pageSize (10), key (a field: adds a check box per row, read with grid.selected()).
(function ($) {
    $.fn.smartGrid = function (options) {
        var container = this.first().empty();
        var state = { Page: 1, PageSize: options.pageSize || 10, Sort: [], Filter: null };
        var table = $('<table class="table table-striped table-condensed smart-grid">').appendTo(container);
        var head = $('<thead>').appendTo(table);
        var body = $('<tbody>').appendTo(table);
        var pager = $('<div class="smart-grid-pager form-inline">').appendTo(container);
        var headings = $('<tr>').appendTo(head);
        var filters = $('<tr class="smart-grid-filters">').appendTo(head);

        if (options.key) {
            $('<th>').append($('<input type="checkbox" aria-label="All">').on('change', function () {
                body.find('input.smart-grid-select').prop('checked', this.checked);
            })).appendTo(headings);
            $('<th>').appendTo(filters);
        }

        $.each(options.columns, function (i, column) {
            var heading = $('<th>').text(column.title || column.field).appendTo(headings);
            var cell = $('<th>').appendTo(filters);
            if (!column.field) {
                return;
            }
            heading.css('cursor', 'pointer').on('click', function () {
                var sort = state.Sort[0];
                var dir = sort && sort.Field === column.field && sort.Dir === 'asc' ? 'desc' : 'asc';
                state.Sort = [{ Field: column.field, Dir: dir }];
                headings.find('.smart-grid-dir').remove();
                $('<span class="smart-grid-dir">').text(dir === 'asc' ? ' \u25B2' : ' \u25BC').appendTo(heading);
                load();
            });
            if (column.filterable !== false) {
                $('<input class="form-control input-sm">').attr('type', column.type || 'text').attr('data-field', column.field)
                    .attr('data-operator', column.operator || 'contains').attr('aria-label', 'Filter ' + (column.title || column.field))
                    .on('keydown', function (event) {
                        if (event.which === 13) {
                            event.preventDefault();
                            applyFilter();
                        }
                    }).appendTo(cell);
            }
        });

        function applyFilter() {
            var list = [];
            filters.find('input[data-field]').each(function () {
                var value = $.trim($(this).val());
                if (value !== '') {
                    list.push({ Field: $(this).data('field'), Operator: $(this).data('operator'), Value: value });
                }
            });
            state.Filter = list.length ? { Logic: 'and', Filters: list } : null;
            state.Page = 1;
            load();
        }

        function render(result) {
            body.empty();
            $.each(result.SmartGridData || [], function (i, row) {
                var tr = $('<tr>').appendTo(body);
                if (options.key) {
                    $('<td>').append($('<input type="checkbox" class="smart-grid-select" aria-label="Select">').val(row[options.key])).appendTo(tr);
                }
                $.each(options.columns, function (j, column) {
                    var value = column.template ? column.template(row) : row[column.field];
                    var td = $('<td>').appendTo(tr);
                    if (value instanceof $) {
                        td.append(value);
                    } else {
                        td.text(value === null || value === undefined ? '' : value);
                    }
                });
            });
            var pages = Math.max(1, Math.ceil((result.TotalRecords || 0) / state.PageSize));
            pager.empty();
            $('<button type="button" class="btn btn-default btn-sm">').text('Previous').prop('disabled', state.Page <= 1)
                .on('click', function () { state.Page--; load(); }).appendTo(pager);
            $('<span class="smart-grid-page">').text(' Page ' + state.Page + ' of ' + pages + ' (' + (result.TotalRecords || 0) + ' items) ').appendTo(pager);
            $('<button type="button" class="btn btn-default btn-sm">').text('Next').prop('disabled', state.Page >= pages)
                .on('click', function () { state.Page++; load(); }).appendTo(pager);
            head.find('input[type=checkbox]').prop('checked', false);
        }

        function load() {
            return $.ajax({ url: options.url, type: 'POST', contentType: 'application/json', dataType: 'json', data: JSON.stringify(state) })
                .done(render);
        }

        load();

        return {
            refresh: load,
            selected: function () {
                return body.find('input.smart-grid-select:checked').map(function () { return this.value; }).get();
            }
        };
    };
})(jQuery);
