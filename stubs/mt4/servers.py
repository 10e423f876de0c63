#!/usr/bin/env python3
# STAND-IN for the MT4 trade servers the terminal stand-in (stubs/mt4/terminal.cs) connects to:
# listens on each host:port of servers.ini beside it and holds each connection until the terminal
# closes it. Started in the background by stubs/setup.sh; one already listening keeps the ports.
import os
import socket
import threading


def hold(connection):
    with connection:
        while connection.recv(4096):
            pass


def serve(listener):
    while True:
        threading.Thread(target=hold, args=(listener.accept()[0],), daemon=True).start()


with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "servers.ini")) as config:
    listeners = [socket.create_server((host, int(port))) for host, port in (line.strip().split(":") for line in config if line.strip())]
for listener in listeners:
    threading.Thread(target=serve, args=(listener,)).start()
