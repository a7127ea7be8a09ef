// The CalvaVel script parser: statements one per line, if/else if/else branches with braces,
// unverified Perl blocks, HTML blocks, and expressions with seven levels of binary operators
// (zero binds loosest). Function arguments are split by the locale's list separator.
parser grammar CalvaVelParser;

options { tokenVocab = CalvaVelLexer; }

main : script EOF ;

script : scriptStatement ( NEWLINE scriptStatement )* ;

scriptStatement
    : expression
    | branch
    | unverifiedBlock
    | htmlBlock
    |
    ;

block : LBRACE blockStatement ( NEWLINE blockStatement )* RBRACE ;

blockStatement
    : expression
    | branch
    | unverifiedBlock
    | htmlBlock
    |
    ;

branch : ifBranch elseIfBranch* elseBranch? ;

ifBranch : IF LPAREN expression RPAREN NEWLINE* block ;

elseIfBranch : NEWLINE* ELSEIF LPAREN expression RPAREN NEWLINE* block ;

elseBranch : NEWLINE* ELSE NEWLINE* block ;

unverifiedBlock : BEGIN_UNVERIFIED perlText? END_UNVERIFIED_PERL ;

perlText : ( PERL | PERL_WS )+ ;

htmlBlock : END_SCRIPT_TAG htmlText? ( BEGIN_SCRIPT_TAG script END_SCRIPT_TAG htmlText? )* BEGIN_SCRIPT_TAG ;

htmlText : ( HTML | HTML_ESCAPED_TAG )+ ;

expression
    : Symbol LPAREN ( expression ( LIST_SEPARATOR expression )* )? RPAREN               # functionCallExpression
    | IF LPAREN expression LIST_SEPARATOR expression LIST_SEPARATOR expression RPAREN   # ternaryExpression
    | LPAREN expression RPAREN                                                         # parenthesesExpression
    | <assoc=right> expression POWER expression                                        # sixthLevelBinaryOpExpression
    | ( PLUS | MINUS | NOT ) expression                                                # unaryOpExpression
    | expression ( MULT | DIV | MOD ) expression                                       # fifthLevelBinaryOpExpression
    | expression ( PLUS | MINUS ) expression                                           # fourthLevelBinaryOpExpression
    | expression CONCAT expression                                                     # thirdLevelBinaryOpExpression
    | expression COMPARE expression                                                    # secondLevelBinaryOpExpression
    | expression AND expression                                                        # firstLevelBinaryOpExpression
    | expression OR expression                                                         # zeroLevelBinaryOpExpression
    | NumberToken                                                                      # numberLiteral
    | StringToken                                                                      # stringLiteral
    | BooleanToken                                                                     # booleanLiteral
    | Symbol                                                                           # identifier
    ;
