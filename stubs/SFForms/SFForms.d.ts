// Stand-in for the forms application's declarations of the SFForms runtime (storage.js, SFForms.js,
// Time.js): only what converted forms and the Validator's test scripts call.
declare namespace SFForms {
    namespace StorageManager {
        function getCurrentFormInstanceId(): string;
        function beginEdit(formInstanceId: string): void;
        function endEdit(formInstanceId: string): void;
        function setPrecision(formInstanceId: string, precision: number): void;
        function getPrecision(formInstanceId: string): number;
        function getValue(formInstanceId: string, name: string): any;
        function setValue(formInstanceId: string, name: string, value: any): void;
        function hasOverrides(formInstanceId: string, name: string): boolean;
        function DumpData(formInstanceId: string, precision: number, fieldAttributes: any): void;
    }

    namespace Utilities {
        function MessageBox(message: any, title: any, type: number): number;

        /** Ruby's Time. */
        class Time {
            static readonly now: Time;
            static gm(year: any, month?: any, day?: any, hour?: any, min?: any, sec?: any): Time;
            static mktime(year: any, month?: any, day?: any, hour?: any, min?: any, sec?: any): Time;
            readonly year: number;
            readonly month: number;
            readonly mon: number;
            readonly day: number;
            readonly mday: number;
            readonly hour: number;
            readonly min: number;
            readonly sec: number;
            readonly wday: number;
            readonly yday: number;
            strftime(format: string): string;
            set(unit: string, value: number): Time;
        }
    }

    // Written by the Validator's test script (and by the forms application), not by this runtime.
    namespace Profiles {
        namespace ProfileFactory {
            function create(profileType: string): any;
        }
    }

    /** One field's attributes, as the generated getFieldAttributes() lists them. */
    class Attribute {
        name: string;
        fieldType: string;
        initialValue: string;
        calculated: string;
        required: string;
        description: string;
        instructionPage: string;
        regex: string;
        mask: string;
        justification: string;
        link: string;
        insertCommas: string;
        negativesInParenthesis: string;
        verticalAlignment: string;
        multiline: string;
        visible: string;
        editable: string;
        precisionType: string;
        precisionPrecision: string;
        precisionWidth: string;
        fontName: string;
        fontStyle: string;
        fontCase: string;
        fontLocked: string;
        fontSize: string;
    }
}
