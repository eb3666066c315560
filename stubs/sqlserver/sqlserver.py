#!/usr/bin/env python3
"""SQL Server stand-in: a TDS 7.4 server on 127.0.0.1 that checks logins and runs each SQL batch
and sp_executesql call on SQLite, one database file per catalogue (DIR/NAME.sqlite).

  python3 stubs/sqlserver/sqlserver.py --port PORT --data DIR --schema schema.sql \
      --database NAME [--database NAME ...] --login USER:PASSWORD [--login USER:PASSWORD ...]

Every column comes back as NVARCHAR (NULL stays NULL); T-SQL `SELECT TOP n` becomes `LIMIT n`."""
import argparse
import decimal
import os
import re
import socketserver
import sqlite3
import struct
import sys

COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
PACKET = 4096
COMMANDS = {'SELECT': 0xC1, 'INSERT': 0xC3, 'DELETE': 0xC4, 'UPDATE': 0xC5}


def b_varchar(text):
    data = text.encode('utf-16-le')
    return bytes([len(data) // 2]) + data


def us_varchar(text):
    data = text.encode('utf-16-le')
    return struct.pack('<H', len(data) // 2) + data


def done(token, status, count=None, command=0):
    return struct.pack('<BHHQ', token, status | (0x10 if count is not None else 0), command, count or 0)


def error(number, state, klass, message):
    body = struct.pack('<iBB', number, state, klass) + us_varchar(message) + b_varchar('sqlserver') + b_varchar('') + struct.pack('<i', 1)
    return struct.pack('<BH', 0xAA, len(body)) + body


def env_change(kind, new, old):
    body = bytes([kind]) + new + old
    return struct.pack('<BH', 0xE3, len(body)) + body


def split_statements(sql):
    statements, current = [], ''
    for part in sql.split(';'):
        current += part + ';'
        if sqlite3.complete_statement(current):
            if current.strip(' \t\r\n;'):
                statements.append(current)
            current = ''
    if current.strip(' \t\r\n;'):
        statements.append(current[:-1])
    return statements


def to_sqlite(statement):
    match = re.match(r'\s*SELECT\s+TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s+(.*?)[\s;]*$', statement, re.I | re.S)
    return 'SELECT %s LIMIT %s' % (match.group(2), match.group(1)) if match else statement


class Reader:
    def __init__(self, data):
        self.data, self.pos = data, 0

    def take(self, count):
        self.pos += count
        return self.data[self.pos - count:self.pos]

    def unpack(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))

    def plp(self):
        if self.unpack('Q')[0] == 0xFFFFFFFFFFFFFFFF:
            return None
        chunks = []
        while True:
            size = self.unpack('I')[0]
            if size == 0:
                return b''.join(chunks)
            chunks.append(self.take(size))

    def value(self):
        """Reads one RPC parameter's TYPE_INFO and value; returns it as a Python value."""
        kind = self.take(1)[0]
        fixed = {0x30: 'B', 0x32: 'B', 0x34: 'h', 0x38: 'i', 0x7F: 'q', 0x3B: 'f', 0x3E: 'd'}
        if kind == 0x1F:
            return None
        if kind in fixed:
            return self.unpack(fixed[kind])[0]
        if kind in (0x26, 0x68, 0x6D, 0x24):
            self.take(1)
            data = self.take(self.take(1)[0])
            if not data:
                return None
            if kind == 0x6D:
                return struct.unpack('<d' if len(data) == 8 else '<f', data)[0]
            return data.hex() if kind == 0x24 else int.from_bytes(data, 'little', signed=kind == 0x26)
        if kind in (0x6A, 0x6C):
            _, _, scale = self.unpack('BBB')
            data = self.take(self.take(1)[0])
            if not data:
                return None
            number = decimal.Decimal(int.from_bytes(data[1:], 'little')).scaleb(-scale)
            return float(number if data[0] else -number)
        if kind in (0xE7, 0xEF, 0xA7, 0xAF, 0xA5, 0xAD):
            size = self.unpack('H')[0]
            if kind not in (0xA5, 0xAD):
                self.take(5)
            if size == 0xFFFF:
                data = self.plp()
            else:
                size = self.unpack('H')[0]
                data = None if size == 0xFFFF else self.take(size)
        elif kind in (0x63, 0x23, 0x22):
            self.take(4 if kind == 0x22 else 9)
            size = self.unpack('i')[0]
            data = None if size < 0 else self.take(size)
        else:
            raise ValueError('parameter type 0x%02X is not supported' % kind)
        if data is None or kind in (0xA5, 0xAD, 0x22):
            return data
        return data.decode('utf-16-le' if kind in (0xE7, 0xEF, 0x63) else 'cp1252')


class Session(socketserver.BaseRequestHandler):
    def receive(self):
        kind, message = None, b''
        while True:
            header = self.receive_exactly(8)
            if header is None:
                return None, None
            kind, status, length = struct.unpack('>BBH', header[:4])
            message += self.receive_exactly(length - 8)
            if status & 0x01:
                return kind, message

    def receive_exactly(self, count):
        data = b''
        while len(data) < count:
            chunk = self.request.recv(count - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, data):
        number = 1
        while True:
            chunk, data = data[:PACKET - 8], data[PACKET - 8:]
            self.request.sendall(struct.pack('>BBHHBB', 0x04, 0 if data else 0x01, len(chunk) + 8, 0, number & 0xFF, 0) + chunk)
            number += 1
            if not data:
                return

    def handle(self):
        self.db = None
        while True:
            kind, message = self.receive()
            if kind is None:
                break
            if kind == 0x12:
                self.send(self.prelogin())
            elif kind == 0x10:
                self.send(self.login(message))
            elif kind == 0x01 and self.db:
                self.send(self.batch(message))
            elif kind == 0x03 and self.db:
                self.send(self.rpc(message))
            elif kind == 0x06:
                self.send(done(0xFD, 0x20))
            else:
                self.send(error(50000, 1, 16, 'Request type 0x%02X is not supported.' % kind) + done(0xFD, 0x02))
        if self.db:
            self.db.close()

    def prelogin(self):
        options = [(0x00, bytes([14, 0, 0, 0, 0, 0])), (0x01, b'\x02'), (0x02, b'\x00'), (0x03, b''), (0x04, b'\x00')]
        offset, head, body = len(options) * 5 + 1, b'', b''
        for token, data in options:
            head += struct.pack('>BHH', token, offset + len(body), len(data))
            body += data
        return head + b'\xFF' + body

    def login(self, message):
        def field(at, password=False):
            offset, count = struct.unpack('<HH', message[at:at + 4])
            data = message[offset:offset + count * 2]
            if password:
                data = bytes((((b ^ 0xA5) << 4) & 0xF0) | ((b ^ 0xA5) >> 4) for b in data)
            return data.decode('utf-16-le')
        user, password, database = field(40), field(44, True), field(68) or self.server.databases[0]
        failed = error(18456, 1, 14, "Login failed for user '%s'." % user) + done(0xFD, 0x02)
        if self.server.logins.get(user.lower()) != password:
            return failed
        database = dict((d.lower(), d) for d in self.server.databases).get(database.lower(), database)
        path = os.path.join(self.server.data, database + '.sqlite')
        if not os.path.exists(path):
            return error(4060, 1, 11, 'Cannot open database "%s" requested by the login. The login failed.' % database) + failed
        self.db = sqlite3.connect(path, isolation_level=None, check_same_thread=False)
        ack = bytes([1]) + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar('sqlserver stand-in') + bytes([14, 0, 0, 0])
        return (env_change(1, b_varchar(database), b_varchar('master'))
                + env_change(7, bytes([5]) + COLLATION, b'\x00')
                + struct.pack('<BH', 0xAD, len(ack)) + ack + done(0xFD, 0))

    def batch(self, message):
        reader = Reader(message)
        reader.take(reader.unpack('I')[0] - 4)
        return self.run(message[reader.pos:].decode('utf-16-le'), {}, 0xFD, b'')

    def rpc(self, message):
        reader = Reader(message)
        reader.take(reader.unpack('I')[0] - 4)
        size = reader.unpack('H')[0]
        name = reader.take(size * 2).decode('utf-16-le') if size != 0xFFFF else {10: 'sp_executesql'}.get(reader.unpack('H')[0], '?')
        reader.take(2)
        values = []
        try:
            while reader.pos < len(message):
                param = reader.take(reader.take(1)[0] * 2).decode('utf-16-le')
                reader.take(1)
                values.append((param.lstrip('@'), reader.value()))
        except ValueError as problem:
            return error(50000, 1, 16, str(problem)) + done(0xFE, 0x02)
        if name.lower().split('.')[-1] != 'sp_executesql' or not values:
            return error(2812, 62, 16, "Could not find stored procedure '%s'." % name) + done(0xFE, 0x02)
        return self.run(values[0][1], dict(values[2:]), 0xFF, b'\x79' + struct.pack('<i', 0) + done(0xFE, 0))

    def run(self, sql, params, token, tail):
        """Runs each statement; returns rows as NVARCHAR with a DONE token (token) each, then tail."""
        statements = split_statements(sql)
        reply = b'' if statements else done(token, 0x01 if tail else 0)
        for index, statement in enumerate(statements):
            more = 0x01 if index < len(statements) - 1 or tail else 0
            try:
                cursor = self.db.execute(to_sqlite(statement), params)
                rows = cursor.fetchall() if cursor.description else None
                command = COMMANDS.get(statement.split(None, 1)[0].upper(), 0)
            except (sqlite3.Error, ValueError) as problem:
                status = 0x02 | (0x01 if tail else 0)
                return reply + error(50000, 1, 16, str(problem)) + done(token, status) + tail
            if rows is None:
                reply += done(token, more, cursor.rowcount if cursor.rowcount >= 0 else None, command)
                continue
            reply += b'\x81' + struct.pack('<H', len(cursor.description))
            for column in cursor.description:
                reply += struct.pack('<IHBH', 0, 0x0001, 0xE7, 8000) + COLLATION + b_varchar(column[0])
            for row in rows:
                reply += b'\xD1'
                for value in row:
                    if value is None:
                        reply += b'\xFF\xFF'
                    else:
                        data = (value.decode('cp1252') if isinstance(value, bytes) else str(value)).encode('utf-16-le')[:8000]
                        reply += struct.pack('<H', len(data)) + data
            reply += done(token, more, len(rows), command)
        return reply + tail


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    parser = argparse.ArgumentParser(description='SQL Server stand-in (TDS on 127.0.0.1, SQLite behind).')
    parser.add_argument('--port', type=int, default=1433)
    parser.add_argument('--data', required=True, help='folder holding NAME.sqlite per catalogue')
    parser.add_argument('--schema', help='SQL run on each new --database at start')
    parser.add_argument('--database', action='append', default=[], help='catalogue to create at start')
    parser.add_argument('--login', action='append', default=[], help='USER:PASSWORD')
    args = parser.parse_args()
    os.makedirs(args.data, exist_ok=True)
    schema = open(args.schema).read() if args.schema else ''
    for database in args.database:
        path = os.path.join(args.data, database + '.sqlite')
        if not os.path.exists(path):
            with sqlite3.connect(path) as db:
                db.executescript(schema)
    server = Server(('127.0.0.1', args.port), Session)
    server.data, server.databases = args.data, args.database or ['master']
    server.logins = dict((user.lower(), password) for user, _, password in (login.partition(':') for login in args.login))
    print('sqlserver stand-in listening on 127.0.0.1:%d' % args.port, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == '__main__':
    sys.exit(main())
