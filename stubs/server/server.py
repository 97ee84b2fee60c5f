#!/usr/bin/env python3
"""Stand-in for the Acolhe server, for running and testing the biometric client here.

Python 3 standard library only. Serves every URL that SettingsReader builds, on 127.0.0.1,
from a JSON data file that it reads on each request and writes back on each change:
  tecnicos   [{"codigo", "senha"}]
  acolhidos  [{"id", "nome", "threshold", "ativo", "ultimabiometria", "digitais": {dedo: base64}}]
  threshold  the global threshold
  recebidos  what it received: acolhidos, tecnicos, logs, mudancas, desligamentos
Uploaded records are decrypted with private_key.json, the pair of SettingsReader.PublicKey.

  server.py [--data FILE] serve [--port 1234]
  server.py [--data FILE] tecnico CODIGO SENHA
  server.py [--data FILE] enrol ID NOME DEDO IMAGEM.pgm [--threshold N]
"""
import argparse, base64, hashlib, json, os, secrets, struct, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

HERE = os.path.dirname(os.path.abspath(__file__))
GRID = 16
ERRO = "REST:status:erro"
lock = threading.Lock()
sessions = set()


def load(path):
    if not os.path.exists(path):
        return {"tecnicos": [], "acolhidos": [], "threshold": 40,
                "recebidos": {"acolhidos": [], "tecnicos": [], "logs": [], "mudancas": [], "desligamentos": []}}
    with open(path, encoding="utf-8") as f:
        return json.load(f)


def save(path, data):
    with open(path + ".tmp", "w", encoding="utf-8") as f:
        json.dump(data, f, ensure_ascii=False, indent=1)
    os.replace(path + ".tmp", path)


def password_hash(senha):
    """The senhaCriptografado that the client sends (Login.HashPassword)."""
    return hashlib.sha256(senha.encode("utf-8")).hexdigest()


def template_from_pgm(path):
    """The SourceAFIS stand-in's template: a 16x16 grid of mean grey as the reader shows the
    image (its palette inverts the grey values)."""
    with open(path, "rb") as f:
        raw = f.read()
    fields, pos = [], 0
    while len(fields) < 4:
        while raw[pos:pos + 1].isspace():
            pos += 1
        end = pos
        while not raw[end:end + 1].isspace():
            end += 1
        fields.append(raw[pos:end])
        pos = end
    if fields[0] != b"P5":
        raise ValueError("not a grey PGM (P5) file")
    width, height = int(fields[1]), int(fields[2])
    pixels = raw[pos + 1:pos + 1 + width * height]
    out = bytearray()
    for cy in range(GRID):
        for cx in range(GRID):
            total = count = 0
            for y in range(cy * height // GRID, (cy + 1) * height // GRID):
                for x in range(cx * width // GRID, (cx + 1) * width // GRID):
                    total += 255 - pixels[y * width + x]
                    count += 1
            out.append(total // count if count else 0)
    return bytes(out)


def rsa_decrypt(data):
    """RSA with OAEP (SHA-1) padding, block after block, as AsymmetricEncryption writes it."""
    with open(os.path.join(HERE, "private_key.json")) as f:
        key = {k: int(v, 16) if isinstance(v, str) else v for k, v in json.load(f).items()}
    n, d, p, q = key["n"], key["d"], key["p"], key["q"]
    k = (n.bit_length() + 7) // 8
    out = b""
    for i in range(0, len(data), k):
        c = int.from_bytes(data[i:i + k], "big")
        m1, m2 = pow(c, d % (p - 1), p), pow(c, d % (q - 1), q)
        em = (m2 + (pow(q, -1, p) * (m1 - m2) % p) * q).to_bytes(k, "big")
        out += oaep_decode(em, k)
    return out


def mgf1(seed, length):
    out = b""
    for counter in range((length + 19) // 20):
        out += hashlib.sha1(seed + counter.to_bytes(4, "big")).digest()
    return out[:length]


def oaep_decode(em, k):
    masked_seed, masked_db = em[1:21], em[21:]
    seed = bytes(a ^ b for a, b in zip(masked_seed, mgf1(masked_db, 20)))
    db = bytes(a ^ b for a, b in zip(masked_db, mgf1(seed, k - 21)))
    if em[0] != 0 or db[:20] != hashlib.sha1(b"").digest():
        raise ValueError("decryption error")
    sep = db.index(b"\x01", 20)
    if any(db[20:sep]):
        raise ValueError("decryption error")
    return db[sep + 1:]


def multipart(body, content_type):
    boundary = content_type.split("boundary=", 1)[1].strip('"').encode()
    fields = {}
    for part in body.split(b"--" + boundary)[1:]:
        if part.startswith(b"--"):
            break
        head, _, value = part[2:].partition(b"\r\n\r\n")
        name = head.split(b'name="', 1)[1].split(b'"', 1)[0].decode()
        fields[name] = value[:-2] if value.endswith(b"\r\n") else value
    return fields


class Handler(BaseHTTPRequestHandler):
    data_path = "server.json"

    def reply(self, text, status=200, cookie=None):
        body = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        if cookie:
            self.send_header("Set-Cookie", "sessao=%s; Path=/" % cookie)
        self.end_headers()
        self.wfile.write(body)

    def session(self):
        cookies = dict(c.strip().split("=", 1) for c in self.headers.get("Cookie", "").split(";") if "=" in c)
        return cookies.get("sessao") in sessions

    def fields(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        ctype = self.headers.get("Content-Type", "")
        if ctype.startswith("multipart/form-data"):
            return {k: v.decode("utf-8", "replace") if k != "minutea" else v for k, v in multipart(body, ctype).items()}
        return {k: v[0] for k, v in parse_qs(body.decode("utf-8"), keep_blank_values=True).items()}

    def log_message(self, fmt, *args):
        pass

    def do_GET(self):
        with lock:
            data = load(self.data_path)
            if self.path == "/":
                self.reply("Acolhe")
            elif self.path == "/biometria/threshold":
                self.reply(str(data["threshold"]) if self.session() else ERRO)
            else:
                self.reply("", 404)

    def do_POST(self):
        fields = self.fields()
        with lock:
            data = load(self.data_path)
            route = {"/biometria/login": self.login, "/biometria/syncdown": self.syncdown,
                     "/biometria/syncup": self.syncup, "/biometria/syncup/tecnico": self.syncup,
                     "/biometria/log": self.log, "/biometria/mudancas": self.mudancas,
                     "/biometria/desligar": self.desligar}.get(self.path)
            if route is None:
                return self.reply("", 404)
            if route not in (self.login, self.syncdown) and not self.session():
                return self.reply(ERRO)
            answer = route(data, fields)
            save(self.data_path, data)
        self.reply(*answer)

    def known(self, data, fields):
        return any(t["codigo"] == fields.get("usuario") and password_hash(t["senha"]) == fields.get("senhaCriptografado")
                   for t in data["tecnicos"])

    def login(self, data, fields):
        if not self.known(data, fields):
            return ERRO,
        token = secrets.token_hex(16)
        sessions.add(token)
        return "REST:status:ok", 200, token

    def syncdown(self, data, fields):
        if not self.session() and not self.known(data, fields):
            return json.dumps([{"tipo": "erro", "mensagem": "Usuário ou senha incorretos"}]),
        atuais = {int(a["id"]): int(a.get("ultimabiometria", 0)) for a in json.loads(fields.get("atuais") or "[]")}
        out, ativos = [], set()
        for a in data["acolhidos"]:
            if not a["ativo"]:
                continue
            ativos.add(a["id"])
            if a["id"] in atuais and atuais[a["id"]] >= a["ultimabiometria"]:
                continue
            out.append({"tipo": "nome", "id": a["id"], "nome": a["nome"], "threshold": a["threshold"],
                        "ultimabiometria": a["ultimabiometria"]})
            out += [{"tipo": "minutea", "id": a["id"], "dedo": int(dedo), "minutea": t} for dedo, t in a["digitais"].items()]
        out += [{"tipo": "apagar", "id": i} for i in atuais if i not in ativos]
        return json.dumps(out, ensure_ascii=False),

    def syncup(self, data, fields):
        try:
            record = rsa_decrypt(fields["minutea"])
        except (KeyError, ValueError):
            return json.dumps({"status": False, "mensagem": "Registro inválido", "apagar": False}),
        if self.path.endswith("/tecnico"):
            data["recebidos"]["tecnicos"].append(json.loads(record.decode("utf-8")))
        else:
            timestamp, pacient, fitness = struct.unpack(">qqi", record[:20])
            data["recebidos"]["acolhidos"].append({"id": pacient, "timestamp": timestamp, "fitness": fitness,
                                                    "live": fields.get("live"), "minutea": base64.b64encode(record[20:]).decode()})
        return json.dumps({"status": True, "mensagem": "", "apagar": True}),

    def log(self, data, fields):
        data["recebidos"]["logs"].append(fields.get("data", ""))
        return "REST:status:ok",

    def mudancas(self, data, fields):
        data["recebidos"]["mudancas"].append([fields[k] for k in sorted(fields, key=lambda k: int(k[8:-1]))])
        return "REST:status:ok",

    def desligar(self, data, fields):
        match = [a for a in data["acolhidos"] if str(a["id"]) == fields.get("codigoPaciente") and a["ativo"]]
        if not match:
            return "Acolhido não encontrado", 404
        match[0]["ativo"] = False
        data["recebidos"]["desligamentos"].append({"id": match[0]["id"], "descricao": fields.get("descricao"),
                                                   "tipoDespacho": int(fields.get("tipoDespacho", 0))})
        return "REST:status:ok",


def main():
    parser = argparse.ArgumentParser(description="Stand-in for the Acolhe server.")
    parser.add_argument("--data", default="server.json")
    sub = parser.add_subparsers(dest="command", required=True)
    serve = sub.add_parser("serve")
    serve.add_argument("--port", type=int, default=1234)
    tecnico = sub.add_parser("tecnico")
    tecnico.add_argument("codigo")
    tecnico.add_argument("senha")
    enrol = sub.add_parser("enrol")
    enrol.add_argument("id", type=int)
    enrol.add_argument("nome")
    enrol.add_argument("dedo", type=int, choices=range(1, 11))
    enrol.add_argument("imagem")
    enrol.add_argument("--threshold", type=int)
    args = parser.parse_args()

    if args.command == "serve":
        Handler.data_path = args.data
        ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()
        return
    with lock:
        data = load(args.data)
        if args.command == "tecnico":
            data["tecnicos"] = [t for t in data["tecnicos"] if t["codigo"] != args.codigo]
            data["tecnicos"].append({"codigo": args.codigo, "senha": args.senha})
        else:
            match = [a for a in data["acolhidos"] if a["id"] == args.id]
            if not match:
                match = [{"id": args.id, "digitais": {}}]
                data["acolhidos"].append(match[0])
            a = match[0]
            a.update(nome=args.nome, ativo=True, ultimabiometria=int(time.time()),
                     threshold=args.threshold or a.get("threshold") or data["threshold"])
            a["digitais"][str(args.dedo)] = base64.b64encode(template_from_pgm(args.imagem)).decode()
        save(args.data, data)


if __name__ == "__main__":
    main()
