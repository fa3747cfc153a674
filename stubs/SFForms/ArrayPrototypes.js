// Stand-in for the forms application's ArrayPrototypes.js: the Ruby Array methods the converted
// scripts call on arrays, each behaving as the Ruby method of the same name.
(function () {
    function define(name, method) {
        Object.defineProperty(Array.prototype, name, { value: method, writable: true, configurable: true, enumerable: false });
    }

    // The element every other one is not greater (or smaller) than; null (nil) when empty.
    function extreme(items, greater) {
        var result = null;
        for (var i = 0; i < items.length; i++) {
            if (i === 0 || (greater ? items[i] > result : items[i] < result)) {
                result = items[i];
            }
        }
        return result;
    }

    define('max', function () {
        return extreme(this, true);
    });

    define('min', function () {
        return extreme(this, false);
    });

    // Ruby's include?.
    define('contains', function (item) {
        return this.indexOf(item) >= 0;
    });
})();
