#!/usr/bin/env python3
# Stand-in for the vendor's web services (rates, licence, error log, updates, Python model
# service, tick data). One HTTPS server answers every host the program names; stubs/setup.sh maps
# those names to 127.0.0.1 and makes the certificate. Every answer is computed from the request.
#
# Reads: src/AssemblyInfo.cs (program version), src/Classes/Contants/SymbolTypes.cs (point and
# multiplier per symbol), stubs/python/model.py (model loader script, if present),
# env STUB_UPDATE_VERSION or file stubs/services/update_version (version the update check sees),
# env STUB_CERT / STUB_KEY (certificate and key, default /var/lib/dalratra-stub/server.{crt,key}),
# env STUB_BIND (address, default 127.0.0.1), STUB_PORT (default 443).
import datetime, io, json, math, os, random, re, ssl, struct, sys, zipfile, zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
REPO = os.path.normpath(os.path.join(HERE, "..", ".."))
STATE = "/var/lib/dalratra-stub"

# EUR-based reference rates of every currency the symbols name (CNH is read as CNY by the program).
RATES = {"EUR": 1.0, "USD": 1.0850, "GBP": 0.8560, "JPY": 161.20, "CHF": 0.9550, "AUD": 1.6350,
         "CAD": 1.4750, "NZD": 1.7850, "SGD": 1.4600, "HKD": 8.4800, "CNY": 7.8500, "PLN": 4.3200,
         "DKK": 7.4600, "HUF": 390.50, "MXN": 18.450, "NOK": 11.650, "SEK": 11.420, "RUB": 98.500,
         "TRY": 35.100, "ZAR": 20.150, "BRL": 5.8500}
# Price levels of the symbols that are not currency pairs (by name prefix); others get a level from
# their name's hash.
LEVELS = {"XAU": 2300.0, "XAG": 28.0, "XPT": 950.0, "XPD": 1000.0, "BTC": 60000.0, "ETH": 3000.0,
          "BRENT": 82.0, "LIGHT": 78.0, "GAS": 2.6, "USA500": 5200.0, "USA30": 38000.0,
          "USATECH": 18000.0, "DEU": 18000.0, "GBR": 8000.0, "JPN": 38000.0}


def utcnow():
    return datetime.datetime.now(datetime.timezone.utc).replace(tzinfo=None)


def read(path, default=""):
    try:
        with open(path, encoding="utf-8") as f:
            return f.read()
    except OSError:
        return default


def symbol_units():
    """name -> price of one unit (point x multiplier), as the program's tick readers use it."""
    src = read(os.path.join(REPO, "src", "Classes", "Contants", "SymbolTypes.cs"))
    rx = r'new ObjSymbolDesc\("(\w+)",\s*"[^"]*",\s*[\w.]+,\s*([\d.]+),\s*([\d.]+)'
    return {m[0]: float(m[1]) * float(m[2]) for m in re.findall(rx, src)}


UNITS = symbol_units()


def program_version():
    v = os.environ.get("STUB_UPDATE_VERSION") or read(os.path.join(HERE, "update_version")).strip()
    if v:
        return v
    m = re.search(r'AssemblyInformationalVersion(?:Attribute)?\("([^"]+)"\)',
                  read(os.path.join(REPO, "src", "AssemblyInfo.cs")))
    return m.group(1) if m else "0.0.0"


def level(symbol):
    a, b = symbol[:3], symbol[3:6]
    if len(symbol) == 6 and a in RATES and b in RATES:
        return RATES[b] / RATES[a]
    for prefix, lv in LEVELS.items():
        if symbol.startswith(prefix):
            return lv
    return 100.0 + zlib.crc32(symbol.encode()) % 5000


def hour_ticks(symbol, day, hour):
    """Big-endian records (int32 ms, uint32 ask, uint32 bid, float32 ask vol, float32 bid vol) of
    one hour: a random walk seeded by (symbol, day, hour) around a slow curve, so hours join up."""
    wd = day.weekday()  # closed from Friday 22:00 to Sunday 22:00 UTC
    if wd == 5 or (wd == 4 and hour >= 22) or (wd == 6 and hour < 22):
        return b""
    unit, base = UNITS.get(symbol, 0.00001), level(symbol)
    phase = zlib.crc32(symbol.encode()) / 2**32 * 2 * math.pi
    t0 = (datetime.datetime(day.year, day.month, day.day) - datetime.datetime(1970, 1, 1)).total_seconds() / 3600 + hour

    def curve(t):
        return base * math.exp(0.03 * math.sin(2 * math.pi * t / 720 + phase) + 0.005 * math.sin(2 * math.pi * t / 31 + 2 * phase))

    rng = random.Random(f"{symbol}|{day.isoformat()}|{hour}")
    price = curve(t0)
    out = bytearray()
    for ms in sorted(rng.sample(range(3600000), rng.randint(100, 300))):
        price += price * 0.00008 * rng.gauss(0, 1) + 0.01 * (curve(t0 + ms / 3600000) - price)
        bid = max(1, round(price / unit))
        ask = bid + max(1, round(price * 0.00008 / unit))
        out += struct.pack(">iIIff", ms, ask, bid, round(rng.uniform(0.1, 3.0), 2), round(rng.uniform(0.1, 3.0), 2))
    return bytes(out)


def day_hours(symbol, day):
    """[(name, bytes)] of the hours the service holds for a day: none for Saturday and future days;
    today only the hours already over; otherwise 00h_ticks..23h_ticks (closed hours empty)."""
    now = utcnow()
    if day.weekday() == 5 or day > now.date() or symbol not in UNITS:
        return []
    last = now.hour if day == now.date() else 24
    return [("%02dh_ticks" % h, hour_ticks(symbol, day, h)) for h in range(last)]


def make_zip(entries):
    buf = io.BytesIO()
    with zipfile.ZipFile(buf, "w", zipfile.ZIP_DEFLATED) as z:
        for name, data in entries:
            info = zipfile.ZipInfo(name, (2020, 1, 1, 0, 0, 0))  # fixed time: same bytes every time
            info.compress_type = zipfile.ZIP_DEFLATED
            z.writestr(info, data)
    return buf.getvalue()


def tick_download(form):
    """Reply "n1,n2,..|" then the zips back to back: 0 = no data for that day, 1 = the posted CRC
    (Force.Crc32, i.e. CRC-32 of the day's hour files joined in name order) already matches."""
    symbol = form.get("symbol", "")
    dates = [d for d in (form.get("dates") or form.get("date", "")).split(",") if d]
    crcs = form.get("crcs", "").split(",")
    sizes, blobs = [], []
    for i, d in enumerate(dates):
        try:
            day = datetime.date.fromisoformat(d.strip())
        except ValueError:
            sizes.append(0)
            continue
        hours = day_hours(symbol, day)
        posted = crcs[i].strip() if i < len(crcs) else ""
        if not hours:
            sizes.append(0)
        elif posted == str(zlib.crc32(b"".join(data for _, data in hours))):
            sizes.append(1)
        else:
            blobs.append(make_zip(hours))
            sizes.append(len(blobs[-1]))
    return (",".join(map(str, sizes)) + "|").encode() + b"".join(blobs)


def model_zip(name):
    """models/<name>.zip: params.json derived from the model name (e.g. LSTM1_128N_3L_XAUUSD_M5_...)."""
    seed = zlib.crc32(name.encode())
    params = {"model": name, "seed": seed, "kind": name.split("_")[0]}
    for tok in name.split("_")[1:]:
        for key, rx in (("neurons", r"(\d+)N"), ("layers", r"(\d+)L"), ("sl", r"SL(\d+)"), ("tp", r"TP(\d+)")):
            if re.fullmatch(rx, tok):
                params[key] = int(re.fullmatch(rx, tok).group(1))
        if re.fullmatch(r"[MHDW]\d+", tok):
            params["timeframe"] = tok
        elif re.fullmatch(r"[A-Z]{6,}", tok):
            params["symbol"] = tok
    rng = random.Random(seed)
    params["weights"] = [round(rng.uniform(-1, 1), 6) for _ in range(8)]
    return make_zip([("params.json", json.dumps(params, indent=1).encode())])


def fake_msi():
    text = ("DalraTra.Setup.msi stand-in, version %s, made %s\n" % (program_version(), utcnow().isoformat())).encode()
    return b"\xd0\xcf\x11\xe0\xa1\xb1\x1a\xe1" + text + bytes(512 - (8 + len(text)) % 512)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # keep-alive, and "Expect: 100-continue" is answered

    def reply(self, body, status=200, ctype=None):
        if isinstance(body, str):
            body, ctype = body.encode(), ctype or "text/plain; charset=utf-8"
        start = 0
        m = re.fullmatch(r"bytes=(\d+)-", self.headers.get("Range", ""))
        if status == 200 and m and 0 < int(m.group(1)) < len(body):  # FileDownloader resumes
            start, status = int(m.group(1)), 206
        self.send_response(status)
        self.send_header("Content-Type", ctype or "application/octet-stream")
        self.send_header("Content-Length", str(len(body) - start))
        if status == 206:
            self.send_header("Content-Range", "bytes %d-%d/%d" % (start, len(body) - 1, len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body[start:])

    def form(self):
        n = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(n).decode("utf-8", "replace") if n else ""
        return {k: v[0] for k, v in parse_qs(raw, keep_blank_values=True).items()}

    def do_GET(self):
        url = urlsplit(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        name = url.path.rsplit("/", 1)[-1]
        if name == "currencies.php":
            rates = {k: round(v, 6) for k, v in RATES.items()}
            self.reply(json.dumps({"success": True, "base": "EUR", "date": datetime.date.today().isoformat(), "rates": rates}), ctype="application/json")
        elif name == "version_msi.txt":
            self.reply(program_version())  # no newline: the program compares the text as it is
        elif name == "DalraTra.Setup.msi":
            self.reply(fake_msi())
        elif name == "python.php" and q.get("act") == "pversion":
            self.reply(json.dumps({"version": 1}), ctype="application/json")
        elif name == "python.php" and q.get("act") == "rdownload":
            self.reply("")  # requirements.txt: empty, no package index is reachable
        elif name == "python.php" and q.get("act") == "download":
            self.reply(read(os.path.join(REPO, "stubs", "python", "model.py"),
                            "# stand-in model loader: stubs/python/model.py is missing\n"))
        elif name == "models.php" and q.get("act") == "download" and q.get("model"):
            self.reply(model_zip(q["model"]), ctype="application/zip")
        else:
            self.reply("not found", 404)

    do_HEAD = do_GET

    def do_POST(self):
        name = urlsplit(self.path).path.rsplit("/", 1)[-1]
        form = self.form()
        if name == "activate.php":
            self.log_message("activate refused: key=%r email=%r", form.get("key"), form.get("email"))
            self.reply("INVALID_KEY:false")  # first token is never 36 characters: not licensed
        elif name == "error_log.php":
            self.log_message("error_log: exception=%r internalException=%r trace=%r",
                             form.get("exception"), form.get("internalException"), form.get("trace"))
            self.reply("OK")
        elif name == "download.php":
            self.reply(tick_download(form))
        else:
            self.reply("not found", 404)

    def log_message(self, fmt, *args):
        sys.stderr.write("%s %s %s\n" % (datetime.datetime.now().isoformat(timespec="seconds"),
                                         self.headers.get("Host", "-") if hasattr(self, "headers") else "-", fmt % args))
        sys.stderr.flush()


class Server(ThreadingHTTPServer):
    daemon_threads = True

    def finish_request(self, request, client_address):
        request.settimeout(120)  # the TLS handshake runs here, in the connection's own thread
        super().finish_request(self.ctx.wrap_socket(request, server_side=True), client_address)

    def handle_error(self, request, client_address):
        sys.stderr.write("connection %s: %s\n" % (client_address[0], sys.exc_info()[1]))


def main():
    ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    ctx.load_cert_chain(os.environ.get("STUB_CERT", STATE + "/server.crt"), os.environ.get("STUB_KEY", STATE + "/server.key"))
    server = Server((os.environ.get("STUB_BIND", "127.0.0.1"), int(os.environ.get("STUB_PORT", "443"))), Handler)
    server.ctx = ctx
    sys.stderr.write("stand-in services on %s:%d, version %s, %d symbols\n" % (*server.server_address, program_version(), len(UNITS)))
    server.serve_forever()


if __name__ == "__main__":
    main()
