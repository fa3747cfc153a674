// Stand-in for the forms application's declarations of its String, Number and Array prototype
// methods (StringPrototypes.js, NumberPrototypes.js, ArrayPrototypes.js): the Ruby methods the
// converter leaves in place, each behaving as the Ruby method of the same name.
interface String {
    to_f(): number;
    to_i(): number;
    isEmpty(): boolean;
    strip(): string;
    squeeze(characters?: string): string;
    delete(characters: string | RegExp): string;
    gsub(pattern: string | RegExp, replacement: string): string;
    sub(pattern: string | RegExp, replacement: string): string;
    scan(pattern: string | RegExp): any[];
    succ(): string;
    contains(text: string): boolean;
    to_c(): string;
    fixed(digits: any): number;
    fixedString(digits: any): string;
    complexFixedString(digits: any, width: any): string;
    format(specification: string): string;
}

interface Number {
    to_f(): number;
    to_i(): number;
    round(digits?: number): number;
    ceil(digits?: number): number;
    floor(digits?: number): number;
    abs(): number;
    succ(): number;
    to_c(): string;
    fixed(digits: any): number;
    fixedString(digits: any): string;
    complexFixedString(digits: any, width: any): string;
    format(specification: string): string;
}

interface Array<T> {
    max(): T;
    min(): T;
    contains(item: T): boolean;
}
