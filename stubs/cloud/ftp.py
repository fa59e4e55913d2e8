"""Stand-in for the cloud FTP servers: pyftpdlib on 127.0.0.1 with the FTP accounts of
accounts.json, each with a home folder under data/. LIST answers in the MS-DOS form the original
servers give; backslashes in paths are taken as '/'.
Usage: python3 ftp.py [PORT]   (default 2121)"""
import json, os, sys, time
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

HERE = os.path.dirname(os.path.abspath(__file__))


class DosFS(AbstractedFS):
    def ftpnorm(self, ftppath):
        return AbstractedFS.ftpnorm(self, ftppath.replace("\\", "/"))

    def format_list(self, basedir, listing, ignore_err=True):
        for name in listing:
            path = os.path.join(basedir, name)
            try:
                st = os.stat(path)
            except OSError:
                if ignore_err:
                    continue
                raise
            stamp = time.strftime("%m-%d-%y  %I:%M%p", time.localtime(st.st_mtime))
            if os.path.isdir(path):
                line = f"{stamp}       <DIR>          {name}"
            else:
                line = f"{stamp} {st.st_size:>17} {name}"
            yield (line + "\r\n").encode(self.cmd_channel.encoding, self.cmd_channel.unicode_errors)


class Handler(FTPHandler):
    def ftp_SIZE(self, path):
        # SIZE is answered in ASCII mode too, as the original servers do; the client asks for it
        # without switching to binary first.
        kept, self._current_type = self._current_type, "i"
        try:
            return FTPHandler.ftp_SIZE(self, path)
        finally:
            self._current_type = kept


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 2121
    with open(os.path.join(HERE, "accounts.json"), encoding="utf-8") as f:
        accounts = json.load(f)
    authorizer = DummyAuthorizer()
    for card in accounts.values():
        for s in card["servers"]:
            home = os.path.join(HERE, "data", s["FTP账号"])
            os.makedirs(home, exist_ok=True)
            authorizer.add_user(s["FTP账号"], s["密码"], home, perm="elradfmw")
    handler = Handler
    handler.authorizer = authorizer
    handler.abstracted_fs = DosFS
    handler.passive_ports = range(30000, 30100)
    server = FTPServer(("127.0.0.1", port), handler)
    server.serve_forever()


if __name__ == "__main__":
    main()
