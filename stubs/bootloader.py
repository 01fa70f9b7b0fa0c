# Stand-in for the DTU's bootloader (local firmware update), used by the stand-in DTU (dtu.py);
# the frames and answers are stated at the top of src/updater.cs.

HEAD = b'\xa5\x5a'
SEARCH, BLOCK, END, ABORT = 1, 2, 3, 4


class Bootloader:
    def __init__(self, write, image_path, version=None):
        """write(bytes) sends to the host; image_path receives the image; version, when given, is the only one accepted."""
        self.write = write
        self.image_path = image_path
        self.version = version
        self.buf = b''
        self.image = bytearray()
        self.block = 0  # the block expected next
        self.ready = False
        self.done = False

    def feed(self, data):
        """Takes bytes from the host; returns False once the bootloader is done (finished or aborted)."""
        self.buf += data
        while not self.done:
            i = self.buf.find(HEAD)
            if i < 0:
                self.buf = self.buf[-1:]  # may be the first byte of a header
                break
            self.buf = self.buf[i:]
            size = int.from_bytes(self.buf[3:5], 'little') + 7
            if len(self.buf) < 5 or len(self.buf) < size:
                break
            frame, self.buf = self.buf[:size], self.buf[size:]
            if sum(frame[2:-2]) & 0xffff != int.from_bytes(frame[-2:], 'little'):
                self.answer('NAK,%d' % self.block)
            else:
                self.handle(frame[2], frame[5:-2])
        return not self.done

    def answer(self, text):
        self.write(('BOOT:' + text + '\r\n').encode())

    def handle(self, cmd, payload):
        number = int.from_bytes(payload[:2], 'little')
        if cmd == SEARCH:
            self.ready = self.version is None or payload[12:].decode('utf-8', 'replace') == self.version
            self.done = not self.ready
            self.answer('READY' if self.ready else 'REFUSED')
        elif cmd == ABORT:
            self.done = True
            self.answer('STOPPED')
        elif cmd == BLOCK and self.ready and number == self.block:
            self.image += payload[2:]
            self.block += 1
            self.answer('ACK,%d' % number)
        elif cmd == BLOCK and self.ready and number == self.block - 1:
            self.answer('ACK,%d' % number)  # its acknowledgement was lost
        elif cmd == END and self.ready and number == self.block:
            if self.image_path:
                with open(self.image_path, 'wb') as f:
                    f.write(self.image)
            self.done = True
            self.answer('DONE')
        else:
            self.answer('NAK,%d' % self.block)
