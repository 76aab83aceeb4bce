#!/usr/bin/env python3
"""Stand-in for the maker's web sites (not the real ones): a small HTTP server on 127.0.0.1 that the
program reaches through the `http_proxy` environment variable, so it receives absolute-URI proxy
requests (`GET http://www.altavex.example/version.aspx HTTP/1.1`) and routes on the path only.

  GET  .../version.aspx                          -> the newest version given by --version
  POST .../errorreport.aspx  (error=...)          -> the posted error is appended to <errors>/errors.txt
  GET  .../statuses/user_timeline/<name>.xml      -> a timeline <statuses><status><text>.. built from
                                                    the tweets file (one tweet a line, the newest last;
                                                    read at each request, so tweets may be added live)
Anything else answers 404.

  python3 stubs/web/server.py --port 8099 --version 9.9.9 --errors /tmp/errors --tweets /tmp/tweets.txt
Port 0 picks a free port; the port in use is printed as the first line on stdout.
"""
import argparse
import os
import sys
from datetime import datetime, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape


class Handler(BaseHTTPRequestHandler):
    def path_only(self):
        return urlsplit(self.path).path.lower()

    def answer(self, status, body, content_type="text/plain; charset=utf-8"):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        path = self.path_only()
        if path.endswith("/version.aspx"):
            self.answer(200, self.server.options.version)
        elif path.startswith("/statuses/user_timeline/") and path.endswith(".xml"):
            self.answer(200, timeline(self.server.options.tweets), "text/xml; charset=utf-8")
        else:
            self.answer(404, "Not found")

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length).decode("utf-8", "replace")
        if not self.path_only().endswith("/errorreport.aspx"):
            self.answer(404, "Not found")
            return
        errors = parse_qs(body, keep_blank_values=True).get("error")
        if not errors:
            self.answer(400, "No error posted")
            return
        os.makedirs(self.server.options.errors, exist_ok=True)
        with open(os.path.join(self.server.options.errors, "errors.txt"), "a", encoding="utf-8") as f:
            for error in errors:
                f.write("--- %s\n%s\n" % (datetime.now(timezone.utc).isoformat(), error))
        self.answer(200, "OK")

    def log_message(self, format, *args):
        sys.stderr.write("web stand-in: %s\n" % (format % args))


def timeline(tweets_file):
    """The timeline lists the newest status first, as the program reads the first one."""
    tweets = []
    if tweets_file and os.path.exists(tweets_file):
        with open(tweets_file, encoding="utf-8") as f:
            tweets = [line.rstrip("\n") for line in f if line.strip()]
    statuses = "".join("<status><text>%s</text></status>" % escape(text) for text in reversed(tweets))
    return '<?xml version="1.0" encoding="UTF-8"?><statuses type="array">%s</statuses>' % statuses


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8099)
    parser.add_argument("--version", default="1.0.0.0")
    parser.add_argument("--errors", default="web-errors")
    parser.add_argument("--tweets", default="tweets.txt")
    options = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", options.port), Handler)
    server.options = options
    print(server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
