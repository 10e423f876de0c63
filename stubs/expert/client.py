#!/usr/bin/env python3
# Stand-in for the MT4 expert that talks to DalraTra's PythonModelManager (an MQL program inside
# the terminal on Windows). Frames: base64(JSON{command, data: base64(text), error}) then '|'.
#   client.py MODEL:SYMBOL:MAGIC:ACCOUNT < windows    expert on 127.0.0.1:57812: sends INITIALISE,
#       waits for INITIALISED, then sends each stdin line (prices "p1,p2,..") as WINDOW_DATA and
#       prints the PREDICT_COMPLETE it gets back.
#   client.py --follower MODEL:SYMBOL:MAGIC:ACCOUNT [COUNT]    follower on 127.0.0.1:57813: sends
#       INITIALISE and prints what the manager copies to it (COUNT messages, default until closed).
import base64, json, socket, sys


def send(sock, command, data):
    msg = {"command": command, "data": base64.b64encode(data.encode()).decode(), "error": False}
    sock.sendall(base64.b64encode(json.dumps(msg).encode()) + b"|")


def messages(sock):
    buf = b""
    while True:
        chunk = sock.recv(65536)
        if not chunk:
            return
        buf += chunk
        *done, buf = buf.split(b"|")
        for raw in done:
            msg = json.loads(base64.b64decode(raw))
            yield msg["command"], base64.b64decode(msg.get("data") or "").decode(), msg.get("error")


def main(args):
    follower = args[:1] == ["--follower"]
    args = args[1:] if follower else args
    sock = socket.create_connection(("127.0.0.1", 57813 if follower else 57812))
    sock.settimeout(300)
    send(sock, "INITIALISE", args[0])
    incoming = messages(sock)
    if follower:
        count = int(args[1]) if len(args) > 1 else -1
        for command, data, error in incoming:
            print(command, data, "ERROR" if error else "", flush=True)
            count -= 1
            if count == 0:
                break
        return
    for command, data, error in incoming:
        print(command, data, "ERROR" if error else "", flush=True)
        if command == "INITIALISED":
            break
    for line in sys.stdin:
        if line.strip():
            send(sock, "WINDOW_DATA", line.strip())
            command, data, error = next(incoming)
            print(line.strip(), "->", command, data, "ERROR" if error else "", flush=True)


if __name__ == "__main__":
    main(sys.argv[1:])
