#!/usr/bin/perl
# Stand-in for ciwweb.pl, the survey runtime's respondent script, which the program copies from its Server/cgi-bin
# into a study's cgi-bin (local test, preview, data generator, upload). The survey runtime is not part of this
# tree: every request is answered with a plain page saying so and naming the request. The message stands in the
# page-error and question-error blocks that the data generator reads as a survey's errors, and the page has no
# survey form, so no caller takes it for a survey page.
use strict;
use warnings;

my %form = read_form();
my $message = 'The survey runtime is not part of this tree: ciwweb.pl cannot answer the request '
    . request_name('ciwweb.pl', %form) . '.';

print "Content-Type: text/html; charset=utf-8\n\n\n\n";
my $html = html($message);
print <<"PAGE";
<!DOCTYPE html>
<html>
<head><title>Survey runtime not available</title></head>
<body>
<div class="page_error error_messages">$html</div>
<div class="question_errors error_messages">$html</div>
</body>
</html>
PAGE

# "METHOD script?query", and for a POST the names of the posted fields (not their values).
sub request_name {
    my ($script, %fields) = @_;
    my $method = $ENV{REQUEST_METHOD} || 'GET';
    my $name = "$method $script";
    $name .= "?$ENV{QUERY_STRING}" if defined $ENV{QUERY_STRING} && $ENV{QUERY_STRING} ne '';
    $name .= ' with the fields ' . join(', ', sort keys %fields) if $method eq 'POST' && %fields;
    return "'$name'";
}

sub html {
    my ($text) = @_;
    $text =~ s/&/&amp;/g;
    $text =~ s/</&lt;/g;
    $text =~ s/>/&gt;/g;
    $text =~ s/"/&quot;/g;
    return $text;
}

# The CGI form: the query string, and for a POST the url-encoded body.
sub read_form {
    my $data = defined $ENV{QUERY_STRING} ? $ENV{QUERY_STRING} : '';
    if (($ENV{REQUEST_METHOD} || '') eq 'POST') {
        my $body = '';
        read(STDIN, $body, $ENV{CONTENT_LENGTH} || 0);
        $data = $data eq '' ? $body : "$data&$body";
    }
    my %fields;
    for my $pair (split /&/, $data) {
        my ($name, $value) = split /=/, $pair, 2;
        next if !defined $name || $name eq '';
        $value = '' if !defined $value;
        for ($name, $value) {
            tr/+/ /;
            s/%([0-9A-Fa-f]{2})/chr(hex($1))/ge;
        }
        $fields{$name} = $value;
    }
    return %fields;
}
