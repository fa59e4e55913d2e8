"""Stand-in for the account web service (the two Service1.asmx sites): SOAP 1.1 over HTTP on
127.0.0.1, answering Get_UserCloudServers(cardNum, passWord, ref Err) in the proxies' namespace
from accounts.json beside this file. An unknown card or a wrong password gives Err and no servers.
Usage: python3 service.py [PORT]   (default 18080)"""
import json, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.etree import ElementTree as ET
from xml.sax.saxutils import escape

NS = "http://tempuri.org/"
SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
HERE = os.path.dirname(os.path.abspath(__file__))
FIELDS = ["备份方案ID", "自动编号ID", "是否开启", "FTP账号", "备份服务器IP", "备注", "密码"]


def get_user_cloud_servers(card, password):
    with open(os.path.join(HERE, "accounts.json"), encoding="utf-8") as f:
        accounts = json.load(f)
    account = accounts.get(card)
    if account is None:
        return None, "卡号不存在"
    if account["password"] != password:
        return None, "密码错误"
    return account["servers"], ""


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        call = ET.fromstring(body).find(f"{{{SOAP}}}Body/{{{NS}}}Get_UserCloudServers")
        if call is None:
            self.send_error(500, "unknown method")
            return
        card = call.findtext(f"{{{NS}}}cardNum") or ""
        password = call.findtext(f"{{{NS}}}passWord") or ""
        servers, err = get_user_cloud_servers(card, password)
        result = ""
        if servers is not None:
            objs = "".join("<o_CloudServer>" + "".join(
                f"<{k}>{escape(str(s[k]))}</{k}>" for k in FIELDS) + "</o_CloudServer>" for s in servers)
            result = f"<Get_UserCloudServersResult><objs>{objs}</objs></Get_UserCloudServersResult>"
        out = (f'<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="{SOAP}"><soap:Body>'
               f'<Get_UserCloudServersResponse xmlns="{NS}">{result}<Err>{escape(err)}</Err>'
               f'</Get_UserCloudServersResponse></soap:Body></soap:Envelope>').encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(out)))
        self.end_headers()
        self.wfile.write(out)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18080
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
