#!/usr/bin/env python3
# Stand-in for the vendor's model loader script (model_loader.min.py), served by
# stubs/services/server.py for python.php?act=download. PythonModelLink starts it as
# `python model_loader.min.py <gpu>` in the model_loader folder and writes the port on stdin.
# Frames both ways: base64(JSON{command, data: base64(text), error}) followed by '|'.
# LOAD_MODEL {"m": name} reads models/<name>/params.json (the zip the link unzipped) and answers
# LOAD_MODEL_COMPLETE; WINDOW_DATA "p1,p2,..,pn" (prices, oldest first) answers PREDICT_COMPLETE
# with the next price: last + mean step x (1 + tanh(model weights . last 8 steps / mean |step|)).
import base64, json, math, os, socket, sys


def frame(command, data, error=False):
    msg = {"command": command, "data": base64.b64encode(data.encode()).decode(), "error": error}
    return base64.b64encode(json.dumps(msg).encode()) + b"|"


def predict(params, text):
    values = [float(v) for v in text.replace(";", ",").split(",") if v.strip()]
    steps = [b - a for a, b in zip(values, values[1:])]
    if not steps:
        raise ValueError("a window needs at least two prices")
    recent, weights = steps[-8:], params["weights"][-len(steps[-8:]):]
    scale = sum(abs(s) for s in recent) / len(recent) or 1.0
    score = math.tanh(sum(w * s / scale for w, s in zip(weights, recent)))
    return "%.5f" % (values[-1] + sum(steps) / len(steps) * (1 + score))


def main():
    port = int(sys.stdin.readline())
    server = socket.socket()
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", port))
    server.listen(1)
    conn, _ = server.accept()
    params, buf = None, b""
    while True:
        chunk = conn.recv(65536)
        if not chunk:
            break
        buf += chunk
        *messages, buf = buf.split(b"|")
        for raw in messages:
            msg = json.loads(base64.b64decode(raw))
            data = base64.b64decode(msg.get("data") or "").decode()
            if msg["command"] == "LOAD_MODEL":
                name = json.loads(data)["m"]
                try:
                    with open(os.path.join("models", name, "params.json")) as f:
                        params = json.load(f)
                    reply = frame("LOAD_MODEL_COMPLETE", name)
                except (OSError, ValueError) as e:
                    reply = frame("LOAD_MODEL_COMPLETE", str(e), True)
            elif msg["command"] == "WINDOW_DATA":
                try:
                    reply = frame("PREDICT_COMPLETE", predict(params, data))
                except (TypeError, ValueError) as e:
                    reply = frame("PREDICT_COMPLETE", "no prediction: %s" % e, True)
            else:
                continue
            conn.sendall(reply)


if __name__ == "__main__":
    main()
