// The CalvaVel script lexer. The order of the rules gives the token type numbers that
// TokenUtilities relies on (operators 1-11, NumberToken 12, ... NEWLINE 29, ERROR_CHAR 31,
// BEGIN_SCRIPT_TAG 32, HTML 34, PERL 37): keep it.
// Keywords, operators and literals are case-insensitive. The list and decimal separators
// follow the locale the lexer is made with (see CalvaVelLexer.cs).
lexer grammar CalvaVelLexer;

POWER : '^' ;
MULT : '*' ;
DIV : '/' ;
MOD : M O D ;
PLUS : '+' ;
MINUS : '-' ;
CONCAT : '&' ;
COMPARE : '<=' | '>=' | '<>' | '!=' | '<' | '>' | '=' ;
NOT : N O T ;
AND : A N D ;
OR : O R ;

NumberToken
    : DIGIT+ '.' DIGIT+ {DecimalSeparator == '.'}?
    | DIGIT+ ',' DIGIT+ {DecimalSeparator == ','}?
    | DIGIT+
    ;
BooleanToken : T R U E | F A L S E ;
StringToken : '"' ( ~'"' | '""' )* '"' ;

LPAREN : '(' ;
RPAREN : ')' ;
LBRACE : '{' ;
RBRACE : '}' ;
LIST_SEPARATOR
    : ',' {ListSeparator == ','}?
    | ';' {ListSeparator == ';'}?
    ;
DECIMAL_SEPARATOR : '.' | ',' ;

IF : I F ;
ELSE : E L S E ;
// Closes the script part of a block: what follows is HTML up to the next "[%".
END_SCRIPT_TAG : '%]' -> pushMode(HTML_MODE) ;
ELSEIF : E L S E [ \t]* I F ;
BEGIN_UNVERIFIED : B E G I N [ \t]+ U N V E R I F I E D [ \t]+ P E R L -> pushMode(PERL_MODE) ;
END_UNVERIFIED : E N D [ \t]+ U N V E R I F I E D ;

// A variable or function name; loop levels and parts follow after dots (Q1.2).
Symbol : ID_START ID_CHAR* ( '.' ID_CHAR+ )* ;

COMMENT : '//' ~[\r\n]* -> channel(HIDDEN) ;
NEWLINE : '\r'? '\n' | '\r' ;
WS : [ \t\u00A0]+ -> channel(HIDDEN) ;
ERROR_CHAR : . ;

mode HTML_MODE;
BEGIN_SCRIPT_TAG : '[%' -> popMode ;
HTML_ESCAPED_TAG : '\\[%' ;
HTML : ~'['+ | '[' ;

mode PERL_MODE;
END_UNVERIFIED_PERL : E N D [ \t]+ U N V E R I F I E D -> popMode ;
PERL_WS : [ \t\r\n]+ ;
PERL : ~[ \t\r\n]+ ;

fragment DIGIT : [0-9] ;
fragment ID_START : [a-zA-Z_] ;
fragment ID_CHAR : [a-zA-Z_0-9] ;
fragment A : [aA] ; fragment B : [bB] ; fragment D : [dD] ; fragment E : [eE] ;
fragment F : [fF] ; fragment G : [gG] ; fragment I : [iI] ; fragment L : [lL] ;
fragment M : [mM] ; fragment N : [nN] ; fragment O : [oO] ; fragment P : [pP] ;
fragment R : [rR] ; fragment S : [sS] ; fragment T : [tT] ; fragment U : [uU] ;
fragment V : [vV] ;
