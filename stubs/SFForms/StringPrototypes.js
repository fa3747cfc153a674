// Stand-in for the forms application's StringPrototypes.js: the Ruby String methods the
// converted scripts call on strings, each behaving as the Ruby method of the same name. The
// formatting methods convert with to_f and use the Number methods of NumberPrototypes.js.
(function () {
    function define(name, method) {
        Object.defineProperty(String.prototype, name, { value: method, writable: true, configurable: true, enumerable: false });
    }

    function escapeRegExp(text) {
        return text.replace(/[.*+?^${}()|[\]\\\/-]/g, '\\$&');
    }

    // A Ruby character set, as delete and squeeze take it ("a-z", "^0-9"), as a RegExp class.
    function characterClass(set) {
        var negate = set.length > 1 && set.charAt(0) === '^';
        var body = negate ? set.substring(1) : set;
        var result = '';
        for (var i = 0; i < body.length; i++) {
            var c = body.charAt(i);
            if (c === '\\' && i + 1 < body.length) {
                result += escapeRegExp(body.charAt(++i));
            }
            else if (c === '-' && i > 0 && i + 1 < body.length) {
                result += '-';
            }
            else {
                result += escapeRegExp(c);
            }
        }
        return '[' + (negate ? '^' : '') + result + ']';
    }

    // A Ruby pattern (a string matches literally) as a RegExp, global when asked.
    function toRegExp(pattern, global) {
        if (pattern instanceof RegExp) {
            return new RegExp(pattern.source, pattern.flags.replace('g', '') + (global ? 'g' : ''));
        }
        return new RegExp(escapeRegExp(String(pattern)), global ? 'g' : '');
    }

    // sub/gsub with Ruby's replacement text: \0 or \& is the match, \1 to \9 the groups, \\ a
    // backslash.
    function substitute(text, pattern, replacement, global) {
        return text.replace(toRegExp(pattern, global), function () {
            var match = arguments;
            var groups = typeof match[match.length - 1] === 'object' ? match.length - 4 : match.length - 3;
            return String(replacement).replace(/\\(\d|&|\\)/g, function (reference, name) {
                if (name === '\\') {
                    return '\\';
                }
                var index = name === '&' ? 0 : parseInt(name, 10);
                return index <= groups && match[index] !== undefined ? match[index] : '';
            });
        });
    }

    function isAlphanumeric(c) {
        return /[A-Za-z0-9]/.test(c);
    }

    define('to_f', function () {
        var match = /^\s*([+-]?(\d+(_\d+)*)?(\.\d+(_\d+)*)?([eE][+-]?\d+)?)/.exec(this);
        var value = parseFloat(match[1].replace(/_/g, ''));
        return isNaN(value) ? 0 : value;
    });

    define('to_i', function () {
        var match = /^\s*([+-]?\d+(_\d+)*)/.exec(this);
        return match ? parseInt(match[1].replace(/_/g, ''), 10) : 0;
    });

    define('isEmpty', function () {
        return this.length === 0;
    });

    define('strip', function () {
        return this.replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '');
    });

    define('squeeze', function (characters) {
        var run = characters === undefined ? '([\\s\\S])\\1+' : '(' + characterClass(String(characters)) + ')\\1+';
        return this.replace(new RegExp(run, 'g'), '$1');
    });

    define('delete', function (characters) {
        var pattern = characters instanceof RegExp ? toRegExp(characters, true) : new RegExp(characterClass(String(characters)), 'g');
        return this.replace(pattern, '');
    });

    define('gsub', function (pattern, replacement) {
        return substitute(String(this), pattern, replacement, true);
    });

    define('sub', function (pattern, replacement) {
        return substitute(String(this), pattern, replacement, false);
    });

    // Every match, or with groups in the pattern every match's groups.
    define('scan', function (pattern) {
        var expression = toRegExp(pattern, true);
        var result = [];
        var match;
        while ((match = expression.exec(this)) !== null) {
            result.push(match.length > 1 ? match.slice(1) : match[0]);
            if (match[0].length === 0) {
                expression.lastIndex++;
            }
        }
        return result;
    });

    // The rightmost letter or digit is incremented, carrying to the next one to the left
    // ("az" to "ba", "1.9" to "2.0", "Zz" to "AAa"); with none, the last character is.
    define('succ', function () {
        var chars = String(this).split('');
        var position = chars.length - 1;
        while (position >= 0 && !isAlphanumeric(chars[position])) {
            position--;
        }
        if (position < 0) {
            if (chars.length > 0) {
                chars[chars.length - 1] = String.fromCharCode(chars[chars.length - 1].charCodeAt(0) + 1);
            }
            return chars.join('');
        }
        for (;;) {
            var c = chars[position];
            var carry = c === 'z' ? 'a' : c === 'Z' ? 'A' : c === '9' ? '1' : null;
            if (carry === null) {
                chars[position] = String.fromCharCode(c.charCodeAt(0) + 1);
                return chars.join('');
            }
            chars[position] = c === '9' ? '0' : carry;
            var next = position - 1;
            while (next >= 0 && !isAlphanumeric(chars[next])) {
                next--;
            }
            if (next < 0) {
                chars.splice(position, 0, carry);
                return chars.join('');
            }
            position = next;
        }
    });

    define('contains', function (text) {
        return this.indexOf(text) >= 0;
    });

    define('to_c', function () {
        return this.to_f().to_c();
    });

    define('fixed', function (digits) {
        return this.to_f().fixed(digits);
    });

    define('fixedString', function (digits) {
        return this.to_f().fixedString(digits);
    });

    define('complexFixedString', function (digits, width) {
        return this.to_f().complexFixedString(digits, width);
    });

    define('format', function (specification) {
        return this.to_f().format(specification);
    });
})();
