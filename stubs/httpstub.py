#!/usr/bin/env python3
"""Stand-in for the picture host and the update server, which can't be reached from here.

POST /upload   multipart/form-data (key, message, media) with OAuth Echo headers (refused
               with 401 when they are missing or carry no oauth_token): keeps the
               picture and answers {"id": ..., "url": ...}; the url serves it back.
GET  /p/<id>   the uploaded picture.
GET  /version  the latest version of the program, read from latest_version.txt beside this file.

Usage: python3 stubs/httpstub.py [port]  (127.0.0.1, port 8765 by default; pictures are kept
in the folder named by HTTPSTUB_UPLOADS, default stubs/uploads).
"""
import json, os, re, sys, uuid
from email.parser import BytesParser
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
UPLOADS = os.environ.get("HTTPSTUB_UPLOADS", os.path.join(HERE, "uploads"))


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, body, ctype="text/plain; charset=utf-8"):
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        if self.path == "/version":
            with open(os.path.join(HERE, "latest_version.txt"), "rb") as f:
                return self.answer(200, f.read().strip())
        name = os.path.basename(self.path)
        path = os.path.join(UPLOADS, name)
        if self.path.startswith("/p/") and os.path.isfile(path):
            with open(path, "rb") as f:
                return self.answer(200, f.read(), "application/octet-stream")
        self.answer(404, b"not found")

    def do_POST(self):
        if self.path != "/upload":
            return self.answer(404, b"not found")
        auth = self.headers.get("X-Verify-Credentials-Authorization", "")
        if not self.headers.get("X-Auth-Service-Provider") or not re.match(r'OAuth .*oauth_token="[^"]', auth):
            return self.answer(401, b'{"error": "OAuth Echo headers missing or without a token"}', "application/json")
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        message = BytesParser().parsebytes(b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n" + body)
        parts = {p.get_param("name", header="content-disposition"): p for p in message.get_payload()} if message.is_multipart() else {}
        if "media" not in parts or "key" not in parts:
            return self.answer(400, b'{"error": "key and media are required"}', "application/json")
        name = uuid.uuid4().hex[:8] + os.path.splitext(parts["media"].get_filename() or "")[1]
        os.makedirs(UPLOADS, exist_ok=True)
        with open(os.path.join(UPLOADS, name), "wb") as f:
            f.write(parts["media"].get_payload(decode=True))
        text = parts["message"].get_payload(decode=True).decode("utf-8") if "message" in parts else ""
        url = "http://%s:%d/p/%s" % (self.server.server_address + (name,))
        self.answer(200, json.dumps({"id": name, "text": text, "url": url}).encode(), "application/json")

if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
