#!/usr/bin/perl
# Stand-in for perltools.pl, the survey runtime's tool script. The local test server (132) runs it from the
# program's Server/cgi-bin for the calls of the perltools provider (111), which posts a form whose hid_api names
# the call and reads back JSON: {"result":true|false,"error":"..."}. The survey runtime is not part of this tree:
# only check_perl_syntax is done for real (perl -c on the file named in perl_file_name); every other call is
# answered with an error saying that the survey runtime is not part of this tree.
use strict;
use warnings;
use IPC::Open3;

my %form = read_form();
my $api = defined $form{hid_api} ? $form{hid_api} : '';

if ($api eq 'check_perl_syntax') {
    check_perl_syntax($form{perl_file_name});
}
else {
    reply(0, "The survey runtime is not part of this tree: perltools.pl cannot answer the call '$api'.");
}

# Compiles the file with the Perl that runs this script, without running it; the compiler's messages, less its
# closing "had compilation errors" line, are the error.
sub check_perl_syntax {
    my ($file) = @_;
    if (!defined $file || !-f $file) {
        reply(0, 'The Perl file to check was not found: ' . (defined $file ? $file : '(none)'));
        return;
    }

    my $pid = open3(my $in, my $out, undef, $^X, '-c', $file);
    close $in;
    my @lines = <$out>;
    waitpid($pid, 0);
    if ($? == 0) {
        reply(1);
        return;
    }

    s/\s+$// for @lines;
    my @errors = grep { $_ ne '' && !/ had compilation errors\.$/ } @lines;
    reply(0, join(' | ', @errors ? @errors : @lines));
}

sub reply {
    my ($ok, $error) = @_;
    print_header('application/json');
    print '{"result":' . ($ok ? 'true' : 'false') . (defined $error ? ',"error":' . json_string($error) : '') . '}';
}

sub json_string {
    my ($text) = @_;
    $text =~ s/(["\\])/\\$1/g;
    $text =~ s/([\x00-\x1f])/sprintf('\\u%04x', ord $1)/ge;
    return qq("$text");
}

# The local test server reads the header up to a second blank line (what a Windows Perl makes of "\r\n\r\n");
# three line ends after the header give it that on any platform.
sub print_header {
    my ($type) = @_;
    print "Content-Type: $type; charset=utf-8\n\n\n\n";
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
