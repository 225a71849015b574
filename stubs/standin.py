#!/usr/bin/env python3
"""Stand-in for the two servers BelleTia talks to, which can't be had here.

It is reached as an HTTP proxy: start the programs with http_proxy=http://127.0.0.1:PORT.
- updates.example (the updater's server): serves update.xml and files/... from FOLDER.
- register.example (the registration server, a licence server): always refuses, REGISTERFAILED.

Usage: python3 stubs/standin.py FOLDER [PORT]   (PORT defaults to 8765)
"""
import http.server
import os
import sys
import urllib.parse

root = os.path.abspath(sys.argv[1])
port = int(sys.argv[2]) if len(sys.argv) > 2 else 8765


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        if url.hostname == "register.example":
            return self.answer(200, b"REGISTERFAILED")
        path = os.path.join(root, urllib.parse.unquote(url.path).lstrip("/"))
        if url.hostname != "updates.example" or not os.path.isfile(path):
            return self.answer(404, b"not found")
        with open(path, "rb") as f:
            self.answer(200, f.read())

    def answer(self, code, body):
        self.send_response(code)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
