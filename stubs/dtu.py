#!/usr/bin/env python3
"""Stand-in DTU: no device can be had here, so this plays one on a pseudo-terminal.

It speaks the AT protocol of shared/JOBS.md with the parameters of an .at file (by default
stubs/params.at: the at_info defaults plus the read-only values), prints the terminal's path as its
first line and can link that path to --link PATH.
Modes: AT (commands answered), data (everything swallowed; +++ or the UTFLGCFG flag bytes lead back
to AT mode) and, after AT+UTUPDATE=LOCA, the local update's bootloader (stubs/bootloader.py).

python3 stubs/dtu.py [--link PATH] [--params FILE] [--set NAME=v1,v2 ...] [--image OUT] [--boot-version V]
"""
import argparse
import datetime
import email.utils
import hashlib
import os
import posixpath
import pty
import select
import signal
import sys
import threading
import tty
import urllib.parse
import urllib.request

from bootloader import Bootloader

INQ_ONLY = {'UTVER', 'UTSN', 'UTICCID', 'UTIMEI', 'UTIMSI', 'NETCSQ', 'NETLOCIP'}
SET_ONLY = {'SMSADMDEL'}
IDLE = 0.05  # a pause this long ends a command that came without "\r\n", like the DTU's packing time


def text(data):
    return data.decode('utf-8', 'surrogateescape')


def raw(s):
    return s.encode('utf-8', 'surrogateescape')


def fields(values):
    """Splits at the commas outside double quotes; each field keeps its quotes."""
    out, cur, quoted = [], '', False
    for c in values:
        if c == ',' and not quoted:
            out.append(cur)
            cur = ''
        else:
            quoted ^= c == '"'
            cur += c
    return out + [cur]


def load(path, overrides):
    params = {}
    with open(path, encoding='utf-8') as f:
        lines = [line.strip()[3:] for line in f if line.startswith('AT+')]
    for item in lines + overrides:
        name, _, values = item.partition('=')
        params[name] = fields(values)
    return params


class Dtu:
    def __init__(self, fd, args):
        self.fd = fd
        self.args = args
        self.params = load(args.params, args.set)
        self.mode = self.start_mode()
        self.buf = b''
        self.boot = None

    def write(self, data):
        os.write(self.fd, data)

    def start_mode(self):
        return 'AT' if self.params['UTWKMODE'][0] == 'CFG' else 'DATA'

    def flag(self):
        try:
            return bytes.fromhex(self.params['UTFLGCFG'][0])
        except ValueError:
            return b''

    def feed(self, data):
        self.buf += data
        while self.buf:
            if self.mode == 'BOOT':
                data, self.buf = self.buf, b''
                if not self.boot.feed(data):
                    self.mode = 'AT'
                return
            marks = [(self.buf.find(m), m) for m in (b'+++', self.flag()) if m and m in self.buf]
            mark = min(marks) if marks else None
            end = self.buf.find(b'\n')
            if self.mode == 'AT' and end >= 0 and (mark is None or end < mark[0]):
                line, self.buf = self.buf[:end], self.buf[end + 1:]
                self.command(line.strip(b'\r'))
            elif mark:
                self.buf = self.buf[mark[0] + len(mark[1]):]
                self.mode = 'AT'
                self.write(b'Entry at mode\r\n')
            else:
                if self.mode == 'DATA':
                    self.buf = self.buf[-15:]  # the start of a flag (16 bytes at most)
                return

    def idle(self):
        if self.mode == 'AT' and self.buf:
            line, self.buf = self.buf, b''
            self.command(line.strip(b'\r'))

    def reply(self, ok):
        self.write(b'\r\nOK\r\n' if ok else b'\r\nERROR\r\n')

    def command(self, line):
        if not line:
            return
        pat = self.params['UTPAT']
        if pat[0] == 'ENABLE':
            self.write(line + b'\r\n')
        line = text(line)
        name, eq, values = line[3:].partition('=') if line.startswith('AT+') else ('', '', '')
        args = fields(values) if eq else []
        if len(args) > 1 and args[0].strip('"') == pat[2].strip('"'):
            args = args[1:]
        elif pat[1] == 'ENABLE':
            name = ''
        if name == 'UTRESET' and not eq:
            self.reply(True)
            self.mode = self.start_mode()
        elif name == 'UTCFGSV' and not eq:
            self.reply(True)
            self.params = load(self.args.params, self.args.set)
        elif name == 'UTUPDATE' and args == ['LOCA']:
            self.reply(True)
            self.boot = Bootloader(self.write, self.args.image, self.args.boot_version)
            self.mode = 'BOOT'
        elif name == 'HTTPUPDATA' and len(args) == 1:
            threading.Thread(target=self.http_update, args=(args[0].strip('"'),), daemon=True).start()
        elif name in self.params and name not in SET_ONLY and args == ['?']:
            self.write(raw('+%s:%s\r\n' % (name, ','.join(self.params[name]))) + b'\r\nOK\r\n')
        elif name in self.params and name not in INQ_ONLY and args != ['?'] and len(args) == len(self.params[name]):
            self.params[name] = args
            self.reply(True)
        else:
            self.reply(False)

    def http_update(self, url):
        try:
            with urllib.request.urlopen(url, timeout=10) as r:
                data, date = r.read(), r.headers['Date']
        except (OSError, ValueError):
            self.reply(False)
            return
        when = email.utils.parsedate_to_datetime(date) if date else datetime.datetime.now()
        size, md5 = len(data), hashlib.md5(data).hexdigest()
        version = posixpath.basename(urllib.parse.urlparse(url).path)
        self.write(raw('\r\nOK\r\n+HTTPUPDATA:%d,%s\r\n+HTTPUPDATA:OK,Version:%s,Time:%s\r\n'
                       '+HTTPUPDATA:DataSize:%d,MD5:%s\r\n+HTTPUPDATA:DataReceiveSUC\r\n\r\nOK\r\n'
                       % (size, md5, version, when.strftime('%Y%m%d%H%M%S'), size, md5)))


def main():
    p = argparse.ArgumentParser(description='Stand-in DTU on a pseudo-terminal.')
    p.add_argument('--link', help='symlink to the terminal, e.g. /tmp/dtu0')
    p.add_argument('--params', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'params.at'))
    p.add_argument('--set', action='extend', nargs='+', default=[], metavar='NAME=v1,v2')
    p.add_argument('--image', default=os.devnull, help='file that receives the local update image')
    p.add_argument('--boot-version', help='the only version the bootloader accepts')
    args = p.parse_args()

    master, slave = pty.openpty()  # the slave stays open here, so the port can be closed and reopened
    tty.setraw(slave)
    path = os.ttyname(slave)
    if args.link:
        if os.path.lexists(args.link):
            os.unlink(args.link)
        os.symlink(path, args.link)
    print(path, flush=True)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    dtu = Dtu(master, args)
    try:
        while True:
            if select.select([master], [], [], IDLE)[0]:
                dtu.feed(os.read(master, 4096))
            else:
                dtu.idle()
    finally:
        if args.link:
            os.unlink(args.link)


if __name__ == '__main__':
    main()
