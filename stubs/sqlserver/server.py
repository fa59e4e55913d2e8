"""Stand-in for SQL Server: a TDS server on 127.0.0.1 that hands the SQL itself to SQLite.
It is not a database engine. One SQLite file per database, NAME.mdf in the data folder (an empty
file is an empty database). It speaks what Mono's managed SqlClient sends: PRELOGIN (no TLS),
LOGIN7, SQL batches, RPC sp_executesql with typed parameters, transaction-manager requests,
attention. It knows the SQL Server names the program uses: sysdatabases, sysprocesses, db_id(),
@@spid, @@identity, USE, CREATE DATABASE, BACKUP DATABASE, RESTORE DATABASE, KILL, SET.
Usage: python3 server.py [--port 1433] [--data DIR] [--login sa] [--password ""]"""
import argparse, datetime, decimal, os, re, shutil, socket, socketserver, sqlite3, struct, threading

ARGS = None
LOCK = threading.Lock()
SESSIONS = {}          # spid -> Session
NEXT_SPID = [51]
SYSTEM_DBS = ["master", "tempdb", "model", "msdb"]
COLLATION = b"\x09\x04\xd0\x00\x34"
SERVER_NAME = "STANDIN"


class SqlError(Exception):
    def __init__(self, number, message, cls=16, state=1):
        Exception.__init__(self, message)
        self.number, self.message, self.cls, self.state = number, message, cls, state


# ---------------------------------------------------------------- databases

def db_path(name):
    return os.path.join(ARGS.data, name + ".mdf")


def db_names():
    users = sorted(f[:-4] for f in os.listdir(ARGS.data)
                   if f.endswith(".mdf") and f[:-4].lower() not in SYSTEM_DBS)
    return SYSTEM_DBS + users


def db_id(name):
    if name is None:
        return None
    for i, n in enumerate(db_names()):
        if n.lower() == str(name).lower():
            return i + 1
    return None


def find_db(name):
    for n in db_names():
        if n.lower() == name.lower():
            return n
    return None


def map_path(path):
    return path.replace("\\", "/")


# ---------------------------------------------------------------- TDS writing

def us_varchar(s):
    b = s.encode("utf-16-le")
    return struct.pack("<H", len(s)) + b


def b_varchar(s):
    return struct.pack("<B", len(s)) + s.encode("utf-16-le")


def envchange(kind, new, old):
    if kind in (7, 8):
        body = struct.pack("<B", kind) + struct.pack("<B", len(new)) + new + b"\x00"
    elif kind in (9, 10):
        body = struct.pack("<B", kind) + b"\x00" + struct.pack("<B", len(old)) + old
    else:
        body = struct.pack("<B", kind) + b_varchar(new) + b_varchar(old)
    return b"\xe3" + struct.pack("<H", len(body)) + body


def error_token(err):
    body = (struct.pack("<iBB", err.number, err.state, err.cls) + us_varchar(err.message)
            + b_varchar(SERVER_NAME) + b_varchar("") + struct.pack("<i", 1))
    return b"\xaa" + struct.pack("<H", len(body)) + body


def done(status=0, count=None, select=False):
    if count is not None:
        status |= 0x10
    # the client adds the count to RecordsAffected only when the command is not a SELECT (0xC1)
    return struct.pack("<BHHQ", 0xFD, status, 0xC1 if select else 0, count or 0)


def tds_datetime(v):
    if isinstance(v, datetime.date) and not isinstance(v, datetime.datetime):
        v = datetime.datetime(v.year, v.month, v.day)
    days = (v - datetime.datetime(1900, 1, 1)).days
    midnight = datetime.datetime(v.year, v.month, v.day)
    ticks = round((v - midnight).total_seconds() * 300)
    return struct.pack("<iI", days, ticks)


def parse_datetime(s):
    s = str(s).strip().replace("T", " ")
    for fmt in ("%Y-%m-%d %H:%M:%S.%f", "%Y-%m-%d %H:%M:%S", "%Y-%m-%d %H:%M", "%Y-%m-%d", "%Y%m%d"):
        try:
            return datetime.datetime.strptime(s, fmt)
        except ValueError:
            pass
    return None


class Column:
    """One result column: a SQL Server type chosen from the declared type or the values."""

    def __init__(self, name, kind, scale=0, table=None, key=False, identity=False):
        self.name, self.kind, self.scale = name, kind, scale
        self.table, self.key, self.identity = table, key, identity

    def metadata(self):
        # updatability "unknown" (0x0008), as SQL Server marks table columns; 0 is read-only
        flags = 0x0001 | (0x0010 if self.identity else 0) | (0x0008 if self.table and not self.identity else 0)
        head = struct.pack("<IH", 0, flags)
        k = self.kind
        if k == "int":
            t = b"\x26\x04"
        elif k == "bigint":
            t = b"\x26\x08"
        elif k == "bit":
            t = b"\x68\x01"
        elif k == "float":
            t = b"\x6d\x08"
        elif k == "decimal":
            t = struct.pack("<BBBB", 0x6A, 17, 38, self.scale)
        elif k == "datetime":
            t = b"\x6f\x08"
        elif k == "varbinary":
            t = b"\xa5\xff\xff"
        else:
            t = b"\xe7\xff\xff" + COLLATION
        return head + t + b_varchar(self.name)

    def value(self, v):
        k = self.kind
        if k in ("nvarchar", "varbinary"):
            if v is None:
                return b"\xff" * 8
            if k == "varbinary":
                data = v if isinstance(v, bytes) else str(v).encode("utf-8")
            else:
                data = (v.decode("utf-8", "replace") if isinstance(v, bytes) else text_of(v)).encode("utf-16-le")
            out = struct.pack("<Q", len(data))
            if data:
                out += struct.pack("<I", len(data)) + data
            return out + b"\x00\x00\x00\x00"
        if v is None:
            return b"\x00"
        if k == "int":
            return b"\x04" + struct.pack("<i", int(v))
        if k == "bigint":
            return b"\x08" + struct.pack("<q", int(v))
        if k == "bit":
            return b"\x01" + struct.pack("<B", 1 if v else 0)
        if k == "float":
            return b"\x08" + struct.pack("<d", float(v))
        if k == "decimal":
            d = decimal.Decimal(str(v)).quantize(decimal.Decimal(1).scaleb(-self.scale), rounding=decimal.ROUND_HALF_UP)
            n = int(d.scaleb(self.scale))
            return b"\x11" + struct.pack("<B", 1 if n >= 0 else 0) + abs(n).to_bytes(16, "little")
        if k == "datetime":
            dt = v if isinstance(v, datetime.datetime) else parse_datetime(v)
            if dt is None:
                return b"\x00"
            return b"\x08" + tds_datetime(dt)
        raise ValueError(k)


def text_of(v):
    if isinstance(v, float) and v.is_integer():
        return str(int(v))
    return str(v)


def kind_of_decl(decl):
    d = (decl or "").lower()
    scale = 0
    m = re.search(r"\(\s*\d+\s*,\s*(\d+)\s*\)", d)
    if m:
        scale = int(m.group(1))
    base = re.split(r"[\s(]", d.strip())[0] if d.strip() else ""
    if base in ("int", "integer", "smallint", "tinyint"):
        return "int", 0
    if base == "bigint":
        return "bigint", 0
    if base == "bit":
        return "bit", 0
    if base in ("float", "real"):
        return "float", 0
    if base in ("decimal", "numeric"):
        return "decimal", scale if m else 0
    if base in ("money", "smallmoney"):
        return "decimal", 4
    if base in ("datetime", "smalldatetime", "date", "datetime2"):
        return "datetime", 0
    if base in ("image", "varbinary", "binary", "blob", "timestamp"):
        return "varbinary", 0
    if base in ("nvarchar", "varchar", "nchar", "char", "text", "ntext", "uniqueidentifier"):
        return "nvarchar", 0
    return None, 0


def kind_of_values(values):
    kinds = set()
    for v in values:
        if v is None:
            continue
        if isinstance(v, bool):
            kinds.add("bit")
        elif isinstance(v, int):
            kinds.add("bigint" if not -2 ** 31 <= v < 2 ** 31 else "int")
        elif isinstance(v, float):
            kinds.add("float")
        elif isinstance(v, bytes):
            kinds.add("varbinary")
        else:
            kinds.add("nvarchar")
    if not kinds:
        return "nvarchar"
    if len(kinds) == 1:
        return kinds.pop()
    if kinds <= {"int", "bigint"}:
        return "bigint"
    if kinds <= {"int", "bigint", "float"}:
        return "float"
    return "nvarchar"


# ---------------------------------------------------------------- TDS reading

class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        b = self.data[self.pos:self.pos + n]
        self.pos += n
        return b

    def u8(self):
        return self.take(1)[0]

    def u16(self):
        return struct.unpack("<H", self.take(2))[0]

    def u32(self):
        return struct.unpack("<I", self.take(4))[0]

    def text(self, chars):
        return self.take(chars * 2).decode("utf-16-le")

    def plp(self):
        total = struct.unpack("<Q", self.take(8))[0]
        if total == 0xFFFFFFFFFFFFFFFF:
            return None
        out = b""
        while True:
            n = self.u32()
            if n == 0:
                return out
            out += self.take(n)

    def typed_value(self):
        """TYPE_INFO followed by the value, as an RPC parameter carries them."""
        t = self.u8()
        if t in (0x30, 0x34, 0x38, 0x7F, 0x32, 0x3E, 0x3B, 0x3D, 0x3A):   # fixed length
            size = {0x30: 1, 0x34: 2, 0x38: 4, 0x7F: 8, 0x32: 1, 0x3E: 8, 0x3B: 4, 0x3D: 8, 0x3A: 4}[t]
            raw = self.take(size)
            return fixed_value(t, raw)
        if t in (0x26, 0x68, 0x6D, 0x6E, 0x6F, 0x24):
            self.u8()
            n = self.u8()
            if n == 0:
                return None
            raw = self.take(n)
            if t == 0x26:
                return int.from_bytes(raw, "little", signed=True)
            if t == 0x68:
                return raw[0] != 0
            if t == 0x6D:
                return struct.unpack("<d" if n == 8 else "<f", raw)[0]
            if t == 0x6E:
                v = struct.unpack("<ii", raw) if n == 8 else (0, struct.unpack("<i", raw)[0])
                return float(decimal.Decimal((v[0] << 32) | (v[1] & 0xFFFFFFFF)).scaleb(-4))
            if t == 0x6F:
                return dt_text(raw)
            return str(raw)
        if t in (0x6A, 0x6C):
            self.u8()
            self.u8()
            scale = self.u8()
            n = self.u8()
            if n == 0:
                return None
            raw = self.take(n)
            v = int.from_bytes(raw[1:], "little")
            d = decimal.Decimal(v if raw[0] == 1 else -v).scaleb(-scale)
            return float(d)
        if t in (0x28, 0x29, 0x2A, 0x2B):
            scale = 0 if t == 0x28 else self.u8()
            n = self.u8()
            if n == 0:
                return None
            raw = self.take(n)
            return dt2_text(t, scale, raw)
        if t in (0xE7, 0xA7, 0xEF, 0xAF, 0xA5, 0xAD):
            maxlen = self.u16()
            if t in (0xE7, 0xA7, 0xEF, 0xAF):
                self.take(5)
            if maxlen == 0xFFFF:
                raw = self.plp()
            else:
                n = self.u16()
                raw = None if n == 0xFFFF else self.take(n)
            if raw is None:
                return None
            if t in (0xE7, 0xEF):
                return raw.decode("utf-16-le")
            if t in (0xA7, 0xAF):
                return raw.decode("latin-1")
            return bytes(raw)
        if t in (0x63, 0x23, 0x22):
            self.u32()
            if t != 0x22:
                self.take(5)
            n = self.u8()
            if n == 0:
                return None
            self.take(n)
            self.take(8)
            n = self.u32()
            raw = self.take(n)
            return raw.decode("utf-16-le") if t == 0x63 else (raw.decode("latin-1") if t == 0x23 else bytes(raw))
        raise SqlError(8016, "The stand-in does not read parameter type 0x%02X." % t)


def fixed_value(t, raw):
    if t in (0x30, 0x34, 0x38, 0x7F):
        return int.from_bytes(raw, "little", signed=t != 0x30)
    if t == 0x32:
        return raw[0] != 0
    if t == 0x3E:
        return struct.unpack("<d", raw)[0]
    if t == 0x3B:
        return struct.unpack("<f", raw)[0]
    if t == 0x3D:
        return dt_text(raw)
    return struct.unpack("<i", raw)[0] / 10000.0


def dt_text(raw):
    if len(raw) == 4:
        days, minutes = struct.unpack("<HH", raw)
        v = datetime.datetime(1900, 1, 1) + datetime.timedelta(days=days, minutes=minutes)
    else:
        days, ticks = struct.unpack("<iI", raw)
        v = datetime.datetime(1900, 1, 1) + datetime.timedelta(days=days, milliseconds=round(ticks * 10 / 3))
    return dt_store(v)


def dt_store(v):
    """A parameter's datetime as SQLite keeps it: the form that a literal '2014-12-18 10:30:00' has."""
    return v.strftime("%Y-%m-%d %H:%M:%S.%f")[:-3] if v.microsecond else v.strftime("%Y-%m-%d %H:%M:%S")


def dt2_text(t, scale, raw):
    if t == 0x28:
        return (datetime.date(1, 1, 1) + datetime.timedelta(days=int.from_bytes(raw[:3], "little"))).isoformat()
    tlen = len(raw) - 3 - (2 if t == 0x2B else 0)
    ticks = int.from_bytes(raw[:tlen], "little") if t != 0x28 else 0
    days = int.from_bytes(raw[tlen:tlen + 3], "little")
    v = datetime.datetime(1, 1, 1) + datetime.timedelta(days=days, microseconds=ticks * 10 ** (6 - scale) if scale <= 6 else ticks // 10 ** (scale - 6))
    return dt_store(v)


# ---------------------------------------------------------------- SQL

def split_statements(sql):
    out, cur, i, quote = [], "", 0, None
    while i < len(sql):
        c = sql[i]
        if quote:
            cur += c
            if c == quote:
                quote = None
        elif c in "'\"[":
            quote = "]" if c == "[" else c
            cur += c
        elif c == "-" and sql[i:i + 2] == "--":
            j = sql.find("\n", i)
            i = len(sql) if j < 0 else j
            continue
        elif c == ";":
            out.append(cur)
            cur = ""
        else:
            cur += c
        i += 1
    out.append(cur)
    return [s.strip() for s in out if s.strip()]


def to_sqlite(sql, session):
    """The few T-SQL forms the program and its tests send, in SQLite's words."""
    sql = re.sub(r"(?i)\bmaster\s*\.\s*(dbo\s*)?\.\s*", "", sql)
    sql = re.sub(r"(?i)\bdbo\s*\.\s*", "", sql)
    sql = re.sub(r"(?i)@@identity", "nullif(last_insert_rowid(), 0)", sql)
    sql = re.sub(r"(?i)@@spid", str(session.spid), sql)
    sql = re.sub(r"(?i)\bgetdate\s*\(\s*\)", "datetime('now','localtime')", sql)
    sql = re.sub(r"(?i)\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+not\s+null)?\s+primary\s+key",
                 "INTEGER PRIMARY KEY AUTOINCREMENT", sql)
    sql = re.sub(r"(?<![\w'])N'", "'", sql)
    return sql


def base_table(sql):
    m = re.match(r"(?is)\s*select\s+.+?\s+from\s+(\[[^\]]+\]|\w+)\s*(where\b.*|order\b.*)?$", sql)
    return m.group(1).strip("[]") if m else None


class Session:
    def __init__(self, spid, sock, login, database):
        self.spid, self.sock, self.login = spid, sock, login
        self.database, self.db = None, None
        self.fmtonly = self.browse = False
        self.use(database)

    def use(self, name):
        real = find_db(name)
        if real is None:
            raise SqlError(911, "Database '%s' does not exist. Make sure that the name is entered correctly." % name)
        if self.db is not None:
            self.db.close()
        self.database = real
        self.db = sqlite3.connect(db_path(real), isolation_level=None, check_same_thread=False, timeout=30)
        self.db.create_function("db_id", 1, db_id)
        self.db.create_function("db_id", 0, lambda: db_id(self.database))
        self.db.create_function("db_name", 0, lambda: self.database)

    def alive(self):
        """False once the client has closed its end, before this session's thread has seen it."""
        try:
            return self.sock.recv(1, socket.MSG_PEEK | socket.MSG_DONTWAIT) != b""
        except BlockingIOError:
            return True
        except OSError:
            return False

    def close(self):
        if self.db is not None:
            self.db.close()
            self.db = None

    # -- one statement --------------------------------------------------------------
    def run(self, sql, params, last):
        """Returns the token bytes of one statement."""
        more = 0 if last else 0x01
        low = sql.lower()
        m = re.match(r"(?is)set\s+(\w+)\s+(on|off)\s*$", sql)
        if m:
            if m.group(1).lower() == "fmtonly":
                self.fmtonly = m.group(2).lower() == "on"
            if m.group(1).lower() == "no_browsetable":
                self.browse = m.group(2).lower() == "on"
            return done(more)
        if re.match(r"(?is)set\s", sql):
            return done(more)
        m = re.match(r"(?is)use\s+\[?([^\]\s]+)\]?\s*$", sql)
        if m:
            old = self.database
            self.use(m.group(1))
            return envchange(1, self.database, old) + done(more)
        m = re.match(r"(?is)create\s+database\s+\[?([^\]\s]+)\]?\s*$", sql)
        if m:
            if find_db(m.group(1)):
                raise SqlError(1801, "Database '%s' already exists. Choose a different database name." % m.group(1))
            open(db_path(m.group(1)), "wb").close()
            return done(more)
        m = re.match(r"(?is)kill\s+(\d+)\s*$", sql)
        if m:
            return self.kill(int(m.group(1))) + done(more)
        m = re.match(r"(?is)(backup|restore)\s+database\s+(\S+)\s+(to|from)\s+disk\s*=\s*(\S+)(\s+with\s+.*)?$", sql)
        if m:
            name, path = self.arg(m.group(2), params), map_path(self.arg(m.group(4), params))
            if m.group(1).lower() == "backup":
                return self.backup(name, path) + done(more)
            return self.restore(name, path) + done(more)
        if low.startswith(("exec ", "execute ")):
            proc = sql.split()[1]
            raise SqlError(2812, "Could not find stored procedure '%s'." % proc)
        if "sysdatabases" in low or "sysprocesses" in low:
            self.refresh_system_views()
        return self.query(to_sqlite(sql, self), params, more)

    def arg(self, text, params):
        text = text.strip()
        if text.startswith("@"):
            return params.get(text[1:].lower())
        return text.strip("'[]")

    def query(self, sql, params, more):
        try:
            cur = self.db.execute(sql, params)
            if cur.description is None:
                return done(more, cur.rowcount if cur.rowcount >= 0 else 0)
            rows = [] if self.fmtonly else cur.fetchall()
        except sqlite3.Error as e:
            raise sqlite_error(e)
        names = [d[0] for d in cur.description]
        table = base_table(sql)
        decl, keys, auto = {}, set(), set()
        if table:
            for cid, name, typ, notnull, dflt, pk in self.db.execute("PRAGMA table_info([%s])" % table):
                decl[name.lower()] = typ
                if pk:
                    keys.add(name.lower())
            create = self.db.execute("select sql from sqlite_master where name=?", (table,)).fetchone()
            if create and "autoincrement" in (create[0] or "").lower() and len(keys) == 1:
                auto = set(keys)
        cols = []
        for i, n in enumerate(names):
            kind, scale = kind_of_decl(decl.get(n.lower()))
            if kind is None:
                kind = kind_of_values(r[i] for r in rows)
            own = table if n.lower() in decl else None
            cols.append(Column(n, kind, scale, own, n.lower() in keys, n.lower() in auto))
        out = b"\x81" + struct.pack("<H", len(cols)) + b"".join(c.metadata() for c in cols)
        if self.browse and table:
            tab = struct.pack("<B", 1) + us_varchar(table)
            out += b"\xa4" + struct.pack("<H", len(tab)) + tab
            info = b"".join(struct.pack("<BBB", i + 1, 1 if c.table else 0,
                                        (0x08 if c.key else 0) | (0 if c.table else 0x04)) for i, c in enumerate(cols))
            out += b"\xa5" + struct.pack("<H", len(info)) + info
        for r in rows:
            out += b"\xd1" + b"".join(c.value(v) for c, v in zip(cols, r))
        return out + done(more, len(rows), True)

    def refresh_system_views(self):
        with LOCK:
            procs = [(s.spid, db_id(s.database), s.login) for s in SESSIONS.values() if s is self or s.alive()]
        dbs = []
        for n in db_names():
            p = db_path(n)
            created = datetime.datetime.fromtimestamp(os.path.getmtime(p)).strftime("%Y-%m-%d %H:%M:%S") if os.path.exists(p) else None
            dbs.append((n, db_id(n), created, os.path.abspath(p)))
        self.db.execute("create temp table if not exists sysdatabases(name nvarchar(128), dbid smallint, crdate datetime, filename nvarchar(260))")
        self.db.execute("create temp table if not exists sysprocesses(spid smallint, dbid smallint, loginame nvarchar(128))")
        self.db.execute("delete from temp.sysdatabases")
        self.db.execute("delete from temp.sysprocesses")
        self.db.executemany("insert into temp.sysdatabases values (?,?,?,?)", dbs)
        self.db.executemany("insert into temp.sysprocesses values (?,?,?)", procs)

    def kill(self, spid):
        with LOCK:
            target = SESSIONS.get(spid)
        if target is None:
            raise SqlError(6106, "Process ID %d is not an active process ID." % spid)
        if target is self:
            raise SqlError(6104, "Cannot use KILL to kill your own process.")
        with LOCK:
            SESSIONS.pop(spid, None)
        try:
            target.sock.shutdown(socket.SHUT_RDWR)
        except OSError:
            pass
        return b""

    def backup(self, name, path):
        real = find_db(name or "")
        if real is None:
            raise SqlError(911, "Database '%s' does not exist. Make sure that the name is entered correctly." % name)
        try:
            src = sqlite3.connect(db_path(real))
            dst = sqlite3.connect(path)
            src.backup(dst)
            dst.close()
            src.close()
        except (sqlite3.Error, OSError) as e:
            raise SqlError(3201, "Cannot open backup device '%s'. Operating system error: %s." % (path, e))
        return b""

    def restore(self, name, path):
        if not os.path.isfile(path):
            raise SqlError(3201, "Cannot open backup device '%s'. Operating system error 2(The system cannot find the file specified.)." % path)
        with open(path, "rb") as f:
            if f.read(16) != b"SQLite format 3\x00":
                raise SqlError(3241, "The media family on device '%s' is incorrectly formed. SQL Server cannot process this media family." % path)
        real = find_db(name) or name
        with LOCK:
            busy = [s for s in SESSIONS.values() if s is not self and (s.database or "").lower() == real.lower() and s.alive()]
        if busy or (self.database or "").lower() == real.lower():
            raise SqlError(3101, "Exclusive access could not be obtained because the database is in use.")
        shutil.copyfile(path, db_path(real))
        return b""


def sqlite_error(e):
    text = str(e)
    m = re.match(r"no such table: (\S+)", text)
    if m:
        return SqlError(208, "Invalid object name '%s'." % m.group(1))
    m = re.match(r"no such column: (\S+)", text)
    if m:
        return SqlError(207, "Invalid column name '%s'." % m.group(1))
    if "syntax error" in text:
        return SqlError(102, "Incorrect syntax: %s" % text)
    return SqlError(50000, text)


# ---------------------------------------------------------------- connection

class Handler(socketserver.BaseRequestHandler):
    def read_message(self):
        data, kind = b"", None
        while True:
            head = self.recv_exact(8)
            if head is None:
                return None, None
            kind, status, length = head[0], head[1], struct.unpack(">H", head[2:4])[0]
            body = self.recv_exact(length - 8)
            if body is None:
                return None, None
            data += body
            if status & 0x01:
                return kind, data

    def recv_exact(self, n):
        buf = b""
        while len(buf) < n:
            try:
                chunk = self.request.recv(n - len(buf))
            except OSError:
                return None
            if not chunk:
                return None
            buf += chunk
        return buf

    def send(self, payload, kind=0x04):
        size = self.packet_size - 8
        parts = [payload[i:i + size] for i in range(0, len(payload), size)] or [b""]
        for i, part in enumerate(parts):
            last = i == len(parts) - 1
            self.request.sendall(struct.pack(">BBHHBB", kind, 1 if last else 0, len(part) + 8, 0, i + 1 & 0xFF, 0) + part)

    def handle(self):
        self.packet_size = 4096
        self.session = None
        try:
            while True:
                kind, data = self.read_message()
                if kind is None:
                    return
                if kind == 0x12:
                    self.prelogin()
                elif kind == 0x10:
                    if not self.login(data):
                        return
                elif self.session is None:
                    return
                elif kind == 0x06:
                    self.send(done(0x20))
                else:
                    self.request_(kind, data)
        except OSError:
            pass
        finally:
            if self.session:
                with LOCK:
                    SESSIONS.pop(self.session.spid, None)
                self.session.close()

    def prelogin(self):
        opts = [(0, struct.pack(">IH", 0x0F000000, 0)), (1, b"\x02"), (2, b"\x00"), (3, b""), (4, b"\x00")]
        pos, head, body = 5 * len(opts) + 1, b"", b""
        for tag, val in opts:
            head += struct.pack(">BHH", tag, pos + len(body), len(val))
            body += val
        self.send(head + b"\xff" + body)

    def login(self, data):
        fields = {}
        tds_version = struct.unpack("<I", data[4:8])[0]
        self.packet_size = max(512, min(32767, struct.unpack("<I", data[8:12])[0] or 4096))
        names = ["host", "user", "password", "app", "server", "ext", "lib", "language", "database"]
        for i, n in enumerate(names):
            off, length = struct.unpack("<HH", data[36 + i * 4:40 + i * 4])
            raw = data[off:off + length * 2]
            if n == "password":
                raw = bytes((((b ^ 0xA5) << 4) & 0xF0) | (((b ^ 0xA5) >> 4) & 0x0F) for b in raw)
            fields[n] = raw.decode("utf-16-le", "replace")
        if fields["user"] != ARGS.login or fields["password"] != ARGS.password:
            self.send(error_token(SqlError(18456, "Login failed for user '%s'." % fields["user"], 14)) + done(0x02))
            return False
        database = fields["database"] or "master"
        if find_db(database) is None:
            self.send(error_token(SqlError(4060, 'Cannot open database "%s" requested by the login. The login failed.' % database, 11))
                      + error_token(SqlError(18456, "Login failed for user '%s'." % fields["user"], 14)) + done(0x02))
            return False
        with LOCK:
            spid = NEXT_SPID[0]
            NEXT_SPID[0] += 1
        self.session = Session(spid, self.request, fields["user"], database)
        with LOCK:
            SESSIONS[spid] = self.session
        version = struct.pack(">I", 0x74000004 if tds_version >= 0x74000004 else tds_version)
        ack = struct.pack("<B", 1) + version + b_varchar("Microsoft SQL Server") + struct.pack(">I", 0x0F000000)
        out = (envchange(1, self.session.database, "master") + envchange(7, COLLATION, b"")
               + envchange(2, "us_english", "") + b"\xad" + struct.pack("<H", len(ack)) + ack
               + envchange(4, str(self.packet_size), "4096") + done())
        self.send(out)
        return True

    def request_(self, kind, data):
        r = Reader(data)
        total = struct.unpack("<I", data[:4])[0] if len(data) >= 4 else 0
        if kind in (0x01, 0x03, 0x0E) and 4 <= total <= len(data):
            r.pos = total   # past ALL_HEADERS
        try:
            if kind == 0x01:
                self.send(self.batch(r.take(len(data)).decode("utf-16-le"), {}))
            elif kind == 0x03:
                self.send(self.rpc(r))
            elif kind == 0x0E:
                self.send(self.transaction(r))
            else:
                self.send(done())
        except SqlError as e:
            self.send(error_token(e) + done(0x02))

    def batch(self, sql, params):
        # the client puts its own SET options around the command text with no ';' before them
        sql = re.sub(r"(?i)\s(set\s+(fmtonly|no_browsetable)\s+(on|off))\b", r";\1", sql)
        statements = split_statements(sql)
        out = b""
        for i, s in enumerate(statements):
            try:
                out += self.session.run(s, params, i == len(statements) - 1)
            except SqlError as e:
                return out + error_token(e) + done(0x02)
        return out or done()

    def rpc(self, r):
        n = r.u16()
        if n == 0xFFFF:
            proc = {10: "sp_executesql"}.get(r.u16(), "?")
        else:
            proc = r.text(n)
        r.u16()
        values = []
        while r.pos < len(r.data):
            name = r.text(r.u8())
            r.u8()
            values.append((name, r.typed_value()))
        if proc.lower() != "sp_executesql":
            raise SqlError(2812, "Could not find stored procedure '%s'." % proc)
        sql = values[0][1] or ""
        params = {name.lstrip("@").lower(): v for name, v in values[2:]}
        if params:
            sql = re.sub(r"@(\w+)", lambda m: "@" + m.group(1).lower() if m.group(1).lower() in params else m.group(0), sql)
        return self.batch(sql, params)

    def transaction(self, r):
        req = r.u16()
        db = self.session.db
        try:
            if req == 5:
                db.execute("BEGIN")
                return envchange(8, struct.pack("<Q", self.session.spid), b"") + done()
            if req == 7:
                db.execute("COMMIT")
                return envchange(9, b"", struct.pack("<Q", self.session.spid)) + done()
            if req == 8:
                db.execute("ROLLBACK")
                return envchange(10, b"", struct.pack("<Q", self.session.spid)) + done()
        except sqlite3.Error as e:
            raise sqlite_error(e)
        return done()


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    global ARGS
    here = os.path.dirname(os.path.abspath(__file__))
    p = argparse.ArgumentParser()
    p.add_argument("--port", type=int, default=1433)
    p.add_argument("--data", default=os.path.join(here, "data"))
    p.add_argument("--login", default="sa")
    p.add_argument("--password", default="")
    ARGS = p.parse_args()
    os.makedirs(ARGS.data, exist_ok=True)
    for n in SYSTEM_DBS:
        if not os.path.exists(db_path(n)):
            open(db_path(n), "wb").close()
    Server(("127.0.0.1", ARGS.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
