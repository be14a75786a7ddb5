#!/usr/bin/env python3
"""Stand-in for the parts portal on the web, which can't be reached here.

Serves the addresses the program asks for, reached through the program's proxy setting (full
address in the request line) or directly (plain path), from the data files beside it:
parts.tsv (article code -> mident, name) and cadqualifier.xml (the CAD formats). The e-mails it
"sends" go into outbox/, and the ZIP files of its orders into orders/.
Usage: server.py PORT
"""
import os, sys, time, zipfile
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
OUTBOX = os.path.join(HERE, "outbox")
ORDERS = os.path.join(HERE, "orders")


def parts():
    """mident by article code, and name by mident."""
    by_code, names = {}, {}
    with open(os.path.join(HERE, "parts.tsv"), encoding="utf-8") as f:
        for line in f:
            if line.strip() and not line.startswith("#"):
                code, mident, name = line.rstrip("\n").split("\t")
                by_code[code] = mident
                names[mident] = name
    return by_code, names


def qualifiers():
    root = ET.parse(os.path.join(HERE, "cadqualifier.xml")).getroot()
    return {e.findtext("qualifier") for e in root if e.get("available") == "green"}


class Portal(BaseHTTPRequestHandler):
    def answer(self, status, body, kind="text/xml"):
        data = body if isinstance(body, bytes) else body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlsplit(self.path)
        query = {k.lower(): v[0] for k, v in parse_qs(url.query).items()}
        path = url.path
        if path == "/cgi-bin/vbshtmlcgi.exe":
            mident = parts()[0].get(query.get("code", ""), "NOT FOUND")
            self.answer(200, "<?xml version=\"1.0\"?><search><mident>%s</mident></search>" % escape(mident))
        elif path == "/cgi-bin/plogger.asp" and query.get("cgiaction") == "preview":
            name = parts()[1].get(query.get("part", ""))
            if name is None:
                self.answer(404, "unknown part", "text/plain")
            else:
                self.answer(200, "<html><body><h1>%s</h1><p>3D preview of part %s (%s)</p></body></html>"
                            % (escape(name), escape(query["part"]), escape(query.get("language", ""))), "text/html")
        elif path == "/cgi-bin/cgi2pview.exe" and query.get("cgiaction") == "generate":
            self.generate(query)
        elif path == "/cgi-bin/cgi2pview.exe" and query.get("cgiaction") == "download":
            self.download(query)
        elif path.startswith("/partserver/preview/"):
            file = os.path.join(ORDERS, *path[len("/partserver/preview/"):].split("/"))
            if os.path.isfile(file):
                with open(file, "rb") as f:
                    self.answer(200, f.read(), "application/zip")
            else:
                self.answer(404, "unknown order", "text/plain")
        elif path == "/cadqualifier.asp":
            with open(os.path.join(HERE, "cadqualifier.xml"), "rb") as f:
                self.answer(200, f.read())
        else:
            self.answer(404, "not found", "text/plain")

    def generate(self, query):
        part, fmt, email = query.get("part", ""), query.get("format", ""), query.get("email", "")
        if part not in parts()[1] or fmt not in qualifiers() or "@" not in email:
            self.answer(400, "bad request: part, format or e-mail", "text/plain")
            return
        os.makedirs(OUTBOX, exist_ok=True)
        name = os.path.join(OUTBOX, "%d.eml" % time.time_ns())
        with open(name, "w", encoding="utf-8") as f:
            f.write("To: %s\nSubject: CAD model %s\n\nPart: %s\nFormat: %s\n" % (email, part, part, fmt))
        self.answer(200, "The CAD model %s in format %s will be sent to %s." % (part, fmt, email), "text/plain")

    def download(self, query):
        part, fmt = query.get("part", ""), query.get("format", "")
        if part not in parts()[1] or fmt not in qualifiers():
            self.answer(400, "bad request: part or format", "text/plain")
            return
        os.makedirs(ORDERS, exist_ok=True)
        order = str(max([int(d) for d in os.listdir(ORDERS) if d.isdigit()], default=0) + 1)
        os.makedirs(os.path.join(ORDERS, order))
        zipname = "%s.zip" % part
        with zipfile.ZipFile(os.path.join(ORDERS, order, zipname), "w") as z:
            z.writestr("%s_%s.txt" % (part, fmt), "Part %s in format %s\n" % (part, fmt))
        self.answer(200, "<?xml version=\"1.0\"?><download><ORDERNO>%s</ORDERNO><ZIPFILE>%s</ZIPFILE></download>"
                    % (order, zipname))


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Portal).serve_forever()
