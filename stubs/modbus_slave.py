#!/usr/bin/env python3
"""Stand-in for the field devices: Modbus RTU slaves on a pseudo-terminal.

Prints the terminal's path on its first line, then every frame it receives and sends.
Each slave address has holding registers (all 0 at the start). It answers read holding registers (0x03),
write single register (0x06), write multiple registers (0x10), report slave id (0x11) and read exception
status (0x07); exception 01 for any other function code, 02 for registers it does not have; it stays silent
for an absent address or a bad CRC.
"""
import argparse
import os
import pty
import select
import struct
import sys
import time
import tty


def crc16(data):
    crc = 0xFFFF
    for byte in data:
        crc ^= byte
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return struct.pack("<H", crc)


def answer(frame, registers):
    address, function = frame[0], frame[1]
    regs = registers[address]
    if function in (0x03, 0x06, 0x10):
        if len(frame) < 6:
            return bytes([address, function | 0x80, 0x03])
        start, value = struct.unpack(">HH", frame[2:6])
        count = {0x03: value, 0x06: 1, 0x10: value}[function]
        if start + count > len(regs):
            return bytes([address, function | 0x80, 0x02])
        if function == 0x03:
            return bytes([address, 0x03, 2 * count]) + struct.pack(">%dH" % count, *regs[start:start + count])
        if function == 0x06:
            regs[start] = value
            return frame
        regs[start:start + count] = struct.unpack(">%dH" % count, frame[7:7 + 2 * count])
        return frame[:6]
    if function == 0x11:
        ident = b"\xff" + b"MODBUS-SLAVE-STANDIN"
        return bytes([address, 0x11, len(ident) + 1, address]) + ident
    if function == 0x07:
        return bytes([address, 0x07, 0x00])
    return bytes([address, function | 0x80, 0x01])


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--slaves", default="1,2,3", help="slave addresses, comma-separated")
    parser.add_argument("--registers", type=int, default=100, help="holding registers per slave")
    parser.add_argument("--delay", type=int, default=0, help="milliseconds to wait before each reply")
    args = parser.parse_args()
    registers = {int(a): [0] * args.registers for a in args.slaves.split(",")}

    master, slave = pty.openpty()
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    received = b""
    while True:
        # A frame ends with a silence on the line.
        if select.select([master], [], [], 0.005 if received else None)[0]:
            received += os.read(master, 512)
            continue
        frame, received = received, b""
        hexed = frame.hex(" ").upper()
        if len(frame) < 4 or crc16(frame[:-2]) != frame[-2:]:
            print("rx %s  (bad CRC, silent)" % hexed, flush=True)
        elif frame[0] not in registers:
            print("rx %s  (slave %d absent, silent)" % (hexed, frame[0]), flush=True)
        else:
            print("rx %s" % hexed, flush=True)
            reply = answer(frame[:-2], registers)
            reply += crc16(reply)
            time.sleep(args.delay / 1000.0)
            os.write(master, reply)
            print("tx %s" % reply.hex(" ").upper(), flush=True)


if __name__ == "__main__":
    sys.exit(main())
