// Stand-in for the forms application's references.ts: the declarations a converted form's
// TypeScript module compiles against. Each generated module starts with
// /// <reference path="references.ts" />, and the converter compiles it beside this file.
/// <reference path="SFForms.d.ts" />
/// <reference path="Prototypes.d.ts" />
