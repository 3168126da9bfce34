# Writes the farm map data/1/10/farm00.mab in the layout StockFarm.LoadMap reads (see its comment):
# width, height (1 byte each), the lot, the shown cells (left, top, right, bottom, 2 bytes each), the entry points
# (count, then column and row, 2 bytes each), the bus road (column, row), then every cell row by row: the number
# of chips, each a model (1 byte; 0x80 set = frame 0, else a frame byte follows). The first chip is the ground,
# the next ones are buildings standing with this cell as their bottom-right cell.
# Run from the repository root: python3 data/maps.py
import random
import struct

W, H = 16, 16
LOT = (7, 7, 13, 12)
GRASS, LOT_GROUND, ROAD, FENCE, GATE, MAIN_GATE, STABLE, DORM, OFFICE, WALKER, SHOP, TREE = 2, 60, 65, 58, 67, 70, 64, 61, 66, 84, 10, 4

random.seed(0)
ground = [[(GRASS, 0)] * W for _ in range(H)]
built = [[[] for _ in range(W)] for _ in range(H)]
for y in range(LOT[1], LOT[3] + 1):
    for x in range(LOT[0], LOT[2] + 1):
        ground[y][x] = (LOT_GROUND, random.randrange(3))
for x in range(W):
    if x != 10:
        built[14][x].append((ROAD, 2))
for y in range(7, 12):
    built[y][10].append((ROAD, 1))
for y in range(LOT[1], LOT[3] + 1):
    built[y][LOT[0] - 1].append((FENCE, 4))
for x in range(LOT[0], LOT[2] + 1):
    built[LOT[1] - 1][x].append((FENCE, 3))
built[14][10].append((GATE, 0))
built[12][11].append((MAIN_GATE, 0))
built[8][9].append((STABLE, 0))
built[10][9].append((DORM, 0))
built[8][12].append((OFFICE, 0))
built[10][12].append((WALKER, 0))
built[12][13].append((SHOP, 0))
for x, y in ((2, 3), (4, 9), (13, 2), (1, 12)):
    built[y][x].append((TREE, 0))


def chip(model, frame):
    return bytes([model | 0x80]) if frame == 0 else bytes([model, frame])


out = bytes([W, H]) + struct.pack(">8h", *LOT, 0, 0, W - 1, H - 1)
out += bytes([2]) + struct.pack(">4h", 0, 14, W - 1, 14) + struct.pack(">2h", 0, 14)
for y in range(H):
    for x in range(W):
        chips = [ground[y][x]] + built[y][x]
        out += bytes([len(chips)]) + b"".join(chip(m, f) for m, f in chips)
open("data/1/10/farm00.mab", "wb").write(out)
