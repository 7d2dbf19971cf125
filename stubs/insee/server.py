"""Stand-in for INSEE's series web service (BDM, SDMX): answers
GET /series/sdmx/data/SERIES_BDM/<idbank>?lastNObservations=N with the last N observations of
the series, newest first, read from series.csv beside this file (idbank;TIME_PERIOD;OBS_VALUE).
Usage: server.py PORT"""
import csv
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "series.csv")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        prefix = "/series/sdmx/data/SERIES_BDM/"
        if not url.path.startswith(prefix):
            self.send_error(404)
            return
        idbank = url.path[len(prefix):]
        count = int(parse_qs(url.query).get("lastNObservations", ["1"])[0])
        with open(DATA, newline="") as f:
            rows = [r for r in csv.reader(f, delimiter=";") if r and r[0] == idbank]
        if not rows:
            self.send_error(404)
            return
        rows.sort(key=lambda r: r[1], reverse=True)
        obs = "".join(f'<Obs TIME_PERIOD="{r[1]}" OBS_VALUE="{r[2]}"/>' for r in rows[:count])
        body = ('<?xml version="1.0" encoding="UTF-8"?>'
                '<message:StructureSpecificData xmlns:message="http://www.sdmx.org/resources/sdmxml/schemas/v2_1/message">'
                f'<message:DataSet><Series IDBANK="{idbank}">{obs}</Series></message:DataSet>'
                '</message:StructureSpecificData>').encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/xml")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
