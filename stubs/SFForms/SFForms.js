// Stand-in for the forms application's SFForms.js: SFForms.Utilities.MessageBox and the
// SFForms.Attribute class of the field attributes the converted forms list. It is the last of
// the runtime files the Validator joins, so it ends with the marker after which the Validator
// puts the test profile classes.
var SFForms;
(function (SFForms) {
    var Utilities;
    (function (Utilities) {
        // Ruby's Win32API MessageBox: shows the message (here on stderr, away from the values the
        // Validator reads on stdout) and returns the button pressed, 1 (OK).
        function MessageBox(message, title, type) {
            console.error(title + ': ' + message);
            return 1;
        }
        Utilities.MessageBox = MessageBox;
    })(Utilities = SFForms.Utilities || (SFForms.Utilities = {}));

    // The type of one entry of getFieldAttributes().attributes; the entries themselves are
    // object literals.
    var Attribute = (function () {
        function Attribute() {
        }
        return Attribute;
    })();
    SFForms.Attribute = Attribute;
})(SFForms || (SFForms = {}));

// ***** Profile Classes ***** 
