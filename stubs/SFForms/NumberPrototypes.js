// Stand-in for the forms application's NumberPrototypes.js: the Ruby Integer/Float methods the
// converted scripts call on numbers, each behaving as the Ruby method of the same name. The
// formatting methods follow Ruby's format('%W.Nf'); String's formatting methods convert with
// to_f and then use these.
(function () {
    function define(name, method) {
        Object.defineProperty(Number.prototype, name, { value: method, writable: true, configurable: true, enumerable: false });
    }

    // Ruby's round half up: the nearest multiple of 10^-digits, halves away from zero, with a
    // half judged on the decimal value as written (2.675.round(2) is 2.68).
    function roundHalfUp(x, digits) {
        var s = Math.pow(10, digits);
        var xs = x * s;
        var f = xs < 0 ? -Math.round(-xs) : Math.round(xs);
        if (s === 1) {
            return f;
        }
        if (x > 0 && (f + 0.5) / s <= x) {
            f += 1;
        }
        else if (x < 0 && (f - 0.5) / s >= x) {
            f -= 1;
        }
        return f / s;
    }

    // Ruby's format('%.Nf', x): the shortest decimal form of x rounded to N decimals, an exact
    // half to the even digit (format('%.2f', 12.345) is "12.34", format('%.0f', 2.5) is "2";
    // toFixed gives "12.35" and "3").
    function formatFixed(x, digits) {
        digits = parseInt(digits, 10) || 0;
        var text = String(Math.abs(x));
        if (!/^\d+(\.\d+)?$/.test(text)) {
            return x.toFixed(digits);
        }
        var parts = text.split('.');
        var fraction = parts[1] || '';
        while (fraction.length < digits) {
            fraction += '0';
        }
        var kept = parts[0] + fraction.substring(0, digits);
        var rest = fraction.substring(digits);
        if (rest > '5' || (rest === '5' && parseInt(kept.charAt(kept.length - 1), 10) % 2 === 1)) {
            kept = increment(kept);
        }
        var whole = kept.substring(0, kept.length - digits);
        return (x < 0 || 1 / x < 0 ? '-' : '') + whole + (digits > 0 ? '.' + kept.substring(whole.length) : '');
    }

    // Adds one to the last digit of a string of decimal digits, carrying to the left.
    function increment(digitText) {
        var digits = digitText.split('');
        for (var i = digits.length - 1; i >= 0; i--) {
            if (digits[i] !== '9') {
                digits[i] = String(parseInt(digits[i], 10) + 1);
                return digits.join('');
            }
            digits[i] = '0';
        }
        return '1' + digits.join('');
    }

    // Ruby's format('%<width>.<digits>f', x): width may start with '-' (left-justify) or '0'
    // (pad with zeros after the sign); otherwise spaces pad on the left.
    function formatWidth(x, digits, width) {
        var text = formatFixed(x, digits);
        var flags = /^([-0]*)(\d*)$/.exec(String(width)) || ['', '', ''];
        var size = parseInt(flags[2], 10) || 0;
        while (text.length < size) {
            if (flags[1].indexOf('-') >= 0) {
                text = text + ' ';
            }
            else if (flags[1].indexOf('0') >= 0) {
                text = text.charAt(0) === '-' ? '-0' + text.substring(1) : '0' + text;
            }
            else {
                text = ' ' + text;
            }
        }
        return text;
    }

    define('to_f', function () {
        return Number(this);
    });

    define('to_i', function () {
        var x = Number(this);
        return x < 0 ? Math.ceil(x) : Math.floor(x);
    });

    define('round', function (digits) {
        return roundHalfUp(Number(this), digits || 0);
    });

    define('ceil', function (digits) {
        var s = Math.pow(10, digits || 0);
        return Math.ceil(Number(this) * s) / s;
    });

    define('floor', function (digits) {
        var s = Math.pow(10, digits || 0);
        return Math.floor(Number(this) * s) / s;
    });

    define('abs', function () {
        return Math.abs(Number(this));
    });

    define('succ', function () {
        return Number(this) + 1;
    });

    // The amount as currency: two decimals.
    define('to_c', function () {
        return formatFixed(Number(this), 2);
    });

    // format('%.Nf', x) read back as a number.
    define('fixed', function (digits) {
        return Number(formatFixed(Number(this), digits));
    });

    define('fixedString', function (digits) {
        return formatFixed(Number(this), digits);
    });

    define('complexFixedString', function (digits, width) {
        return formatWidth(Number(this), digits, width);
    });

    // The part of a '%W.Nf' format between % and f, as "8.2"; without a point Ruby's default
    // of six decimals applies.
    define('format', function (specification) {
        var parts = String(specification).split('.');
        return formatWidth(Number(this), parts.length > 1 ? parts[1] || 0 : 6, parts[0]);
    });
})();
