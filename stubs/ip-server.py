#!/usr/bin/env python3
# Stand-in for the public-address service that Program.get_ext_ip asks (http://203.0.113.10/ip-server.php).
# Bound to 127.0.0.1 on the port given on the command line, it answers every GET with the address
# the request came from, as plain text. Point the lookup at it with
# http_proxy=http://127.0.0.1:PORT and no_proxy=127.0.0.1,localhost.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        body = self.client_address[0].encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
