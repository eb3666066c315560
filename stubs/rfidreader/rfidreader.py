#!/usr/bin/env python3
"""RFID reader stand-in (a device): one reader on 127.0.0.1:PORT holding its red and green
lights and the tags in its field. --model is the reader's RFReader.MfgModel code: an "M" reader
takes a light command only after a LOGIN (each LOGIN allows one light command); an "I" reader
needs none. It prints each light change.

Line protocol, one command per line, one reply line ("OK ..." or "ERR ..."):
  LOGIN                    -> OK
  LIGHT RED|GREEN ON|OFF   -> OK, or ERR login required
  READ                     -> OK tag1,tag2,...
  STATE                    -> OK red=on|off green=on|off

  python3 stubs/rfidreader/rfidreader.py --port PORT --model M|I [--tags TAG1,TAG2,...]
"""
import argparse
import socketserver
import threading


class Reader(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True

    def __init__(self, port, model, tags):
        super().__init__(("127.0.0.1", port), Session)
        self.model, self.tags = model, tags
        self.lights = {"RED": False, "GREEN": False}
        self.logged_in = False
        self.lock = threading.Lock()

    def command(self, words):
        if words == ["LOGIN"]:
            self.logged_in = True
            return "OK"
        if len(words) == 3 and words[0] == "LIGHT" and words[1] in self.lights and words[2] in ("ON", "OFF"):
            if self.model == "M" and not self.logged_in:
                return "ERR login required"
            self.logged_in = False
            self.lights[words[1]] = words[2] == "ON"
            print("reader %d: %s light %s" % (self.server_address[1], words[1].lower(), words[2].lower()), flush=True)
            return "OK"
        if words == ["READ"]:
            return "OK " + ",".join(self.tags)
        if words == ["STATE"]:
            return "OK " + " ".join("%s=%s" % (k.lower(), "on" if v else "off") for k, v in self.lights.items())
        return "ERR unknown command"


class Session(socketserver.StreamRequestHandler):
    def handle(self):
        for line in self.rfile:
            with self.server.lock:
                reply = self.server.command(line.decode("ascii", "replace").split())
            self.wfile.write((reply + "\r\n").encode("ascii"))


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--model", choices=["M", "I"], required=True)
    parser.add_argument("--tags", default="")
    args = parser.parse_args()
    reader = Reader(args.port, args.model, [t for t in args.tags.split(",") if t])
    print("reader %d (model %s) listening" % (args.port, args.model), flush=True)
    reader.serve_forever()


if __name__ == "__main__":
    main()
