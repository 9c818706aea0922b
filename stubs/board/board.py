#!/usr/bin/env python3
"""Stand-in for the Fenbevel USB board: its MCU and the two-channel resolver-to-digital converter chip
behind it, with a simulated shaft on each channel. It opens a pseudo-terminal, links its far end where
udev would name the board's serial port, and answers the frames that Device33.Transaction builds."""
import argparse
import math
import os
import select
import signal
import time
import tty

PREAMBLE = b'\x45\x67\x89'
POSTAMBLE = b'\xcd\xef\x12'
BAUD = 115200
WORDS_PER_FRAME = 16
COORD = {16: 0, 80: 1}
VEL = {18: 0, 82: 1}
RES_CNTRL = (26, 90)
VERSION = b'\x01\x00\x00'


def frame(header, payload):
    return PREAMBLE + bytes([header | len(payload)]) + payload + POSTAMBLE


class Board:
    def __init__(self, fd, angles, speeds):
        self.fd = fd
        self.angles = list(angles)
        self.speeds = list(speeds)
        self.registers = {}
        self.samples_left = 0
        self.mask = 0
        self.words = []
        self.next_frame = 0.0

    def coord_word(self, channel):
        bits = 18 - min(max(self.registers.get(RES_CNTRL[channel], 0) & 0xF, 2), 15)
        return round(self.angles[channel] % 360 / 360 * 2 ** bits) % 2 ** bits

    def vel_word(self, channel):
        bits = 28 - ((self.registers.get(RES_CNTRL[channel], 0) >> 8) & 0xF)
        return max(-32768, min(32767, round(self.speeds[channel] / 360 * 2 ** bits))) & 0xFFFF

    def adc_word(self, channel, function):
        return round(2047.5 + 2047.5 * function(math.radians(self.angles[channel])))

    def read(self, address):
        if address in COORD:
            return self.coord_word(COORD[address])
        if address in VEL:
            return self.vel_word(VEL[address])
        return self.registers.get(address, 0)

    def sample(self):
        streams = (lambda: self.coord_word(0), lambda: self.vel_word(0),
                   lambda: self.coord_word(1), lambda: self.vel_word(1),
                   lambda: self.adc_word(0, math.sin), lambda: self.adc_word(0, math.cos),
                   lambda: self.adc_word(1, math.sin), lambda: self.adc_word(1, math.cos))
        words = [word() for bit, word in enumerate(streams) if self.mask & (1 << bit)]
        self.angles = [angle + speed for angle, speed in zip(self.angles, self.speeds)]
        return words

    def reply(self, header, payload):
        os.write(self.fd, frame(header, payload))

    def handle(self, header, payload):
        if header & 0x80:
            command = payload[0]
            if command == 0x00:
                self.reply(0x80, VERSION)
            elif command == 0x01:
                self.registers.clear()
            elif command == 0x02:
                self.samples_left = int.from_bytes(payload[1:5], 'big') + 1
                self.mask = payload[5]
                self.words = []
                self.reply(0x80, b'\x02')
                self.next_frame = time.monotonic()
            elif command == 0x03:
                self.samples_left = 0
                self.words = []
                self.reply(0x80, b'\x03')
        elif header & 0x40:
            value = self.read(payload[0])
            self.reply(0x40, bytes([payload[0], value >> 8, value & 0xFF]))
        else:
            self.registers[payload[0]] = (payload[1] << 8) | payload[2]

    def streaming(self):
        return self.samples_left > 0 or len(self.words) > 0

    def stream(self):
        while len(self.words) < WORDS_PER_FRAME and self.samples_left > 0:
            self.words += self.sample()
            self.samples_left -= 1
        words, self.words = self.words[:WORDS_PER_FRAME], self.words[WORDS_PER_FRAME:]
        data = frame(0x80, b''.join(word.to_bytes(2, 'big') for word in words))
        os.write(self.fd, data)
        self.next_frame += len(data) * 10 / BAUD

    def run(self):
        received = bytearray()
        while True:
            timeout = max(0.0, self.next_frame - time.monotonic()) if self.streaming() else None
            if select.select([self.fd], [], [], timeout)[0]:
                received += os.read(self.fd, 4096)
                while True:
                    start = received.find(PREAMBLE)
                    if start < 0 or len(received) < start + 4:
                        break
                    del received[:start]
                    length = 3 + 1 + (received[3] & 0x3F) + 3
                    if len(received) < length:
                        break
                    if received[length - 3:length] != POSTAMBLE:
                        del received[:1]
                        continue
                    self.handle(received[3], bytes(received[4:length - 3]))
                    del received[:length]
            if self.streaming() and time.monotonic() >= self.next_frame:
                self.stream()


def main():
    folder = os.environ.get('SERIAL_BY_ID') or '/dev/serial/by-id'
    parser = argparse.ArgumentParser(description=__doc__)
    parser.add_argument('--link', default=os.path.join(folder, 'usb-Fenbevel_Virtual_COM_port-if00'),
                        help='where to link the serial port (default: %(default)s)')
    parser.add_argument('--angle1', type=float, default=0.0, help='channel 1 shaft angle at start, degrees')
    parser.add_argument('--angle2', type=float, default=0.0, help='channel 2 shaft angle at start, degrees')
    parser.add_argument('--speed1', type=float, default=0.0, help='channel 1 shaft turn per sample, degrees')
    parser.add_argument('--speed2', type=float, default=0.0, help='channel 2 shaft turn per sample, degrees')
    args = parser.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    os.makedirs(os.path.dirname(os.path.abspath(args.link)), exist_ok=True)
    if os.path.lexists(args.link):
        os.unlink(args.link)
    os.symlink(os.ttyname(slave), args.link)

    def end(signum, frame):
        raise SystemExit(0)
    signal.signal(signal.SIGTERM, end)
    signal.signal(signal.SIGINT, end)
    try:
        print('board: %s -> %s' % (args.link, os.ttyname(slave)), flush=True)
        Board(master, (args.angle1, args.angle2), (args.speed1, args.speed2)).run()
    finally:
        os.unlink(args.link)


if __name__ == '__main__':
    main()
