// Stand-in for the forms application's storage.js: SFForms.StorageManager, the field values of
// each form instance, which converted forms read and write and the Validator's test scripts
// fill and dump. A value written while no edit is open (beginEdit/endEdit) is an entry by the
// user, and it overrides the field's calculation (hasOverrides).
var SFForms;
(function (SFForms) {
    var StorageManager;
    (function (StorageManager) {
        var forms = {};

        function form(formInstanceId) {
            if (!forms.hasOwnProperty(formInstanceId)) {
                forms[formInstanceId] = { values: {}, names: [], overrides: {}, precision: 0, edits: 0 };
            }
            return forms[formInstanceId];
        }

        // One form is open at a time here.
        function getCurrentFormInstanceId() {
            return 'form';
        }
        StorageManager.getCurrentFormInstanceId = getCurrentFormInstanceId;

        function beginEdit(formInstanceId) {
            form(formInstanceId).edits++;
        }
        StorageManager.beginEdit = beginEdit;

        function endEdit(formInstanceId) {
            var f = form(formInstanceId);
            if (f.edits > 0) {
                f.edits--;
            }
        }
        StorageManager.endEdit = endEdit;

        function setPrecision(formInstanceId, precision) {
            form(formInstanceId).precision = precision;
        }
        StorageManager.setPrecision = setPrecision;

        function getPrecision(formInstanceId) {
            return form(formInstanceId).precision;
        }
        StorageManager.getPrecision = getPrecision;

        // A field never written reads as an empty string, as an empty form field does.
        function getValue(formInstanceId, name) {
            var values = form(formInstanceId).values;
            return values.hasOwnProperty(name) ? values[name] : '';
        }
        StorageManager.getValue = getValue;

        // Fields hold text: a number is stored as its string, null or undefined as ''.
        function setValue(formInstanceId, name, value) {
            var f = form(formInstanceId);
            if (!f.values.hasOwnProperty(name)) {
                f.names.push(name);
            }
            f.values[name] = value === null || value === undefined ? '' : String(value);
            if (f.edits === 0) {
                f.overrides[name] = true;
            }
        }
        StorageManager.setValue = setValue;

        function hasOverrides(formInstanceId, name) {
            return form(formInstanceId).overrides.hasOwnProperty(name);
        }
        StorageManager.hasOverrides = hasOverrides;

        // Prints one record per field, name \x02 value \x03 and a line end: every value written,
        // in the order first written, then each field of fieldAttributes not written, with its
        // initial value. Values are printed as stored; precision is the form's, which the
        // calculations have already applied.
        function DumpData(formInstanceId, precision, fieldAttributes) {
            var f = form(formInstanceId);
            var i;
            for (i = 0; i < f.names.length; i++) {
                console.log(f.names[i] + '\x02' + f.values[f.names[i]] + '\x03');
            }
            var attributes = fieldAttributes && fieldAttributes.attributes ? fieldAttributes.attributes : [];
            for (i = 0; i < attributes.length; i++) {
                if (!f.values.hasOwnProperty(attributes[i].name)) {
                    console.log(attributes[i].name + '\x02' + attributes[i].initialValue + '\x03');
                }
            }
        }
        StorageManager.DumpData = DumpData;
    })(StorageManager = SFForms.StorageManager || (SFForms.StorageManager = {}));
})(SFForms || (SFForms = {}));
