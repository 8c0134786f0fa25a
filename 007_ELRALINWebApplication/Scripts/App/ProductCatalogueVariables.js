// Product catalogue: the state shared by ProductCatalogue.js and ProductCatalogueTabGrids.js (read when the
// page's handlers run, so the bundle's order does not matter).
var productCatalogue = window.productCatalogue || {};
productCatalogue.url = '/Catalogue/';
// The awarding organisation centre chosen on the screen (0: none).
productCatalogue.awardingOrganisationCentreId = 0;
// "/Date(ms)/" as the JSON results carry dates, shown as a UK date; other values unchanged.
productCatalogue.date = function (value) {
    var match = /\/Date\((-?\d+)\)\//.exec(value || '');
    return match ? new Date(parseInt(match[1], 10)).toLocaleDateString('en-GB') : value;
};
// A grid row as form fields for a Display*GeneralDetails action (dates as ISO text the binder reads).
productCatalogue.form = function (row) {
    var data = {};
    $.each(row, function (name, value) {
        var match = /\/Date\((-?\d+)\)\//.exec(typeof value === 'string' ? value : '');
        data[name] = match ? new Date(parseInt(match[1], 10)).toISOString() : (value === null ? '' : value);
    });
    return data;
};
window.productCatalogue = productCatalogue;
