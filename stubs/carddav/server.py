"""Stand-in for the NextCloud address book (CardDAV): PUT stores the body under the last segment
of the path in the folder STORE, GET answers it, DELETE removes it (404 where there is none); a
DELETE of the address book itself removes every card, as WebDAV deletes a collection with its members.
Requests without the Basic credentials that NextCloudService sends are refused with 401.
Usage: server.py PORT STORE"""
import base64
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote

PORT, STORE = int(sys.argv[1]), sys.argv[2]
CREDENTIALS = "Basic " + base64.b64encode(b"contactsuser:CHANGE_ME_PASSWORD").decode()


class Handler(BaseHTTPRequestHandler):
    def card(self):
        if self.headers.get("Authorization") != CREDENTIALS:
            self.send_response(401)
            self.send_header("WWW-Authenticate", 'Basic realm="contacts"')
            self.send_header("Content-Length", "0")
            self.end_headers()
            return None
        return os.path.join(STORE, os.path.basename(unquote(self.path.split("?")[0])))

    def answer(self, status, body=b""):
        self.send_response(status)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_PUT(self):
        path = self.card()
        if path:
            existed = os.path.exists(path)
            with open(path, "wb") as f:
                f.write(self.rfile.read(int(self.headers.get("Content-Length", 0))))
            self.answer(204 if existed else 201)

    def do_GET(self):
        path = self.card()
        if path:
            if os.path.isfile(path):
                with open(path, "rb") as f:
                    self.answer(200, f.read())
            else:
                self.answer(404)

    def do_DELETE(self):
        path = self.card()
        if path:
            if os.path.isdir(path):
                for name in os.listdir(path):
                    os.remove(os.path.join(path, name))
                self.answer(204)
            elif os.path.isfile(path):
                os.remove(path)
                self.answer(204)
            else:
                self.answer(404)


os.makedirs(STORE, exist_ok=True)
ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
