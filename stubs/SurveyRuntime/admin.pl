#!/usr/bin/perl
# Stand-in for admin.pl, the survey runtime's admin module, which the program copies from its Server/cgi-bin into
# a study's cgi-bin and calls in two ways: the admin module provider (034) posts a form whose hid_api names the
# call and reads back JSON ({"result":...,"error":...}), and a browser opens the admin page. The survey runtime is
# not part of this tree: a call is answered {"result":false,"error":"..."}, which the provider reports as the
# server's error, and a page request with a plain page; both say so and name the request.
use strict;
use warnings;

my %form = read_form();
my $request = defined $form{hid_api} && $form{hid_api} ne ''
    ? "'$form{hid_api}'"
    : "'" . ($ENV{REQUEST_METHOD} || 'GET') . ' admin.pl' . (defined $ENV{QUERY_STRING} && $ENV{QUERY_STRING} ne '' ? "?$ENV{QUERY_STRING}" : '') . "'";
my $message = "The survey runtime is not part of this tree: admin.pl cannot answer the request $request.";

if (defined $form{hid_api}) {
    print "Content-Type: application/json; charset=utf-8\n\n\n\n";
    print '{"result":false,"error":' . json_string($message) . '}';
}
else {
    print "Content-Type: text/html; charset=utf-8\n\n\n\n";
    my $html = html($message);
    print <<"PAGE";
<!DOCTYPE html>
<html>
<head><title>Survey runtime not available</title></head>
<body>
<p>$html</p>
</body>
</html>
PAGE
}

sub json_string {
    my ($text) = @_;
    $text =~ s/(["\\])/\\$1/g;
    $text =~ s/([\x00-\x1f])/sprintf('\\u%04x', ord $1)/ge;
    return qq("$text");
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
