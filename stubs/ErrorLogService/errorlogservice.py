#!/usr/bin/env python3
"""Stand-in for the error-log web service (ErrorLogService, SOAP 1.1, namespace http://errorlog.example).

Serves LogError(log) on http://localhost:PORT/LogService/ErrorLogService.asmx (PORT 8731 unless given
as the first argument): each report received is appended to the file named by the second argument
(default /tmp/ErrorLogService.log), one block per report, and the call answers with an empty
LogErrorResponse. Any other request gets a SOAP fault.
Start: python3 stubs/ErrorLogService/errorlogservice.py [port] [file]
"""
import sys
import xml.etree.ElementTree as ET
from datetime import datetime
from http.server import HTTPServer, BaseHTTPRequestHandler

NS = "http://errorlog.example"
SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8731
LOGFILE = sys.argv[2] if len(sys.argv) > 2 else "/tmp/ErrorLogService.log"


def envelope(body):
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>%s'
            '</soap:Body></soap:Envelope>' % (SOAP, body)).encode("utf-8")


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            call = ET.fromstring(data).find("{%s}Body/{%s}LogError" % (SOAP, NS))
            if call is None:
                raise ValueError("unknown operation")
            log = call.findtext("{%s}log" % NS) or ""
            with open(LOGFILE, "a", encoding="utf-8") as f:
                f.write("--- %s\n%s\n" % (datetime.now().isoformat(timespec="seconds"), log))
            status, body = 200, envelope('<LogErrorResponse xmlns="%s" />' % NS)
        except Exception as e:
            status, body = 500, envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s</faultstring>"
                                         "</soap:Fault>" % str(e).replace("&", "&amp;").replace("<", "&lt;"))
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
