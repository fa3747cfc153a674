// Stand-in for the forms application's Time.js: SFForms.Utilities.Time, Ruby's Time class, which
// the converter puts in place of Ruby's Time.now, Time.gm and Time.mktime. Built on moment.js,
// which comes before it in the resources zip.
var SFForms;
(function (SFForms) {
    var Utilities;
    (function (Utilities) {
        // moment.js defines the global moment, or under CommonJS (node running one file)
        // module.exports.
        function momentLibrary() {
            return typeof moment === 'function' ? moment : module.exports;
        }

        // Ruby's Time.gm/mktime arguments: year, month (1-12), day, hour, min, sec, as numbers
        // or numeric strings.
        function fields(args) {
            var defaults = [0, 1, 1, 0, 0, 0];
            var result = [];
            for (var i = 0; i < defaults.length; i++) {
                result.push(args[i] === undefined ? defaults[i] : parseInt(args[i], 10));
            }
            result[1] -= 1;
            return result;
        }

        var directives = {
            Y: 'YYYY', y: 'YY', m: 'MM', d: 'DD', j: 'DDDD', H: 'HH', I: 'hh', M: 'mm', S: 'ss', L: 'SSS',
            p: 'A', P: 'a', A: 'dddd', a: 'ddd', B: 'MMMM', b: 'MMM', h: 'MMM', z: 'ZZ', w: 'd', u: 'E'
        };

        var Time = (function () {
            function Time(value) {
                this.moment = value;
            }

            Object.defineProperty(Time, 'now', {
                get: function () { return new Time(momentLibrary()()); }
            });

            Time.gm = function () {
                return new Time(momentLibrary().utc(fields(arguments)));
            };

            Time.mktime = function () {
                return new Time(momentLibrary()(fields(arguments)));
            };

            function property(name, read) {
                Object.defineProperty(Time.prototype, name, { get: function () { return read(this.moment); } });
            }

            property('year', function (m) { return m.year(); });
            property('month', function (m) { return m.month() + 1; });
            property('mon', function (m) { return m.month() + 1; });
            property('day', function (m) { return m.date(); });
            property('mday', function (m) { return m.date(); });
            property('hour', function (m) { return m.hour(); });
            property('min', function (m) { return m.minute(); });
            property('sec', function (m) { return m.second(); });
            property('wday', function (m) { return m.day(); });
            property('yday', function (m) { return m.dayOfYear(); });

            // Ruby's directives; %e is the day padded with a space, %% a percent sign, and an
            // unknown directive stays as written.
            Time.prototype.strftime = function (format) {
                var value = this.moment;
                return String(format).replace(/%([a-zA-Z%])/g, function (directive, name) {
                    if (name === '%') {
                        return '%';
                    }
                    if (name === 'e') {
                        return (value.date() < 10 ? ' ' : '') + value.date();
                    }
                    if (name === 'Z') {
                        return value.isUTC() ? 'UTC' : value.format('ZZ');
                    }
                    return directives[name] ? value.format(directives[name]) : directive;
                });
            };

            // moment's set: the unit is set to the value, an overflow carrying into the next
            // unit (set('second', 60) is one minute on).
            Time.prototype.set = function (unit, value) {
                this.moment.set(unit, value);
                return this;
            };

            // Seconds since the epoch, as Ruby's Time#to_f, so that times subtract to seconds and
            // compare as Ruby's do.
            Time.prototype.valueOf = function () {
                return this.moment.valueOf() / 1000;
            };

            Time.prototype.toString = function () {
                return this.moment.format('YYYY-MM-DD HH:mm:ss') + (this.moment.isUTC() ? ' UTC' : this.moment.format(' ZZ'));
            };

            return Time;
        })();
        Utilities.Time = Time;
    })(Utilities = SFForms.Utilities || (SFForms.Utilities = {}));
})(SFForms || (SFForms = {}));
