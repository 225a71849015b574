#!/usr/bin/env python3
"""Stand-in for the two servers BelleTia talks to, which can't be had here.

It is reached as an HTTP proxy: start the programs with http_proxy=http://127.0.0.1:PORT.
- updates.example (the updater's server): serves update.xml and files/... from FOLDER over
  HTTPS, through the proxy's CONNECT, with a certificate for updates.example made at each start
  and written to FOLDER/updates.example.pem for the client to trust.
- register.example (the registration server, a licence server): always refuses, REGISTERFAILED.

Usage: python3 stubs/standin.py FOLDER [PORT]   (PORT defaults to 8765)
"""
import http.server
import os
import ssl
import subprocess
import sys
import tempfile
import urllib.parse

root = os.path.abspath(sys.argv[1])
port = int(sys.argv[2]) if len(sys.argv) > 2 else 8765

keys = tempfile.mkdtemp()
pem = os.path.join(root, "updates.example.pem")
subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2",
                "-subj", "/CN=updates.example", "-addext", "subjectAltName=DNS:updates.example",
                "-keyout", os.path.join(keys, "key.pem"), "-out", pem],
               check=True, capture_output=True)
tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
tls.load_cert_chain(pem, os.path.join(keys, "key.pem"))


class Handler(http.server.BaseHTTPRequestHandler):
    tunnel = False  # set once CONNECT has turned the connection into TLS to updates.example

    def do_CONNECT(self):
        if self.path != "updates.example:443":
            return self.answer(404, b"not found")
        self.send_response(200)
        self.end_headers()
        self.connection = tls.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb")
        self.tunnel = True
        self.close_connection = False

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        if url.hostname == "register.example":
            return self.answer(200, b"REGISTERFAILED")
        path = os.path.join(root, urllib.parse.unquote(url.path).lstrip("/"))
        if not self.tunnel or not os.path.isfile(path):
            return self.answer(404, b"not found")
        with open(path, "rb") as f:
            self.answer(200, f.read())

    def answer(self, code, body):
        self.send_response(code)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
