# Writes the race course data/1/10/course00.mab in the layout RaceTrack.LoadMap reads, and its lengths
# data/1/11/course00.txt (one lap, then gate to goal per gate, in map pixels):
# width, height (1 byte each), the gates (count, then column, row (2 bytes each) and the direction the runners
# start in (1 byte, AppData.DIRECT4: 1 = +column, 2 = +row)), the goal line (x1, y1, x2, y2, 4 bytes each),
# the course lines (inside, then outside: count, then x, y of each point, 2 bytes each; the same count, point i of
# one facing point i of the other), the walls (inside, then outside: count, then x1, y1, x2, y2 (4 bytes each) and
# the normal towards the course (2 floats)), then every cell row by row: the number of chips, each a model (1 byte;
# 0x80 set = frame 0, else a frame byte follows).
# Points are map pixels: cell (u, v) (fractions allowed) is at x = (u - v) * 30 + 30, y = (u + v) * 15.
# The course is an octagon 5 cells wide: the gate on the back straight (runners start towards +column), the goal
# near the end of the home straight, half a lap and four corners away.
# Run from the repository root: python3 data/courses.py
import math
import struct

W, H = 70, 40
GRASS, COURSE = 2, 9
INSIDE = [(16, 10), (54, 10), (60, 16), (60, 24), (54, 30), (16, 30), (10, 24), (10, 16)]
OUTSIDE = [(13, 5), (57, 5), (65, 13), (65, 27), (57, 35), (13, 35), (5, 27), (5, 13)]
GATES = [(18, 7, 1)]
GOAL = ((20, 30), (20, 35))


def px(p):
    return ((p[0] - p[1]) * 30 + 30, (p[0] + p[1]) * 15)


def inside(poly, u, v):
    # whether the point lies inside the polygon (cell coordinates)
    c = False
    for i in range(len(poly)):
        (x1, y1), (x2, y2) = poly[i], poly[i - 1]
        if (y1 > v) != (y2 > v) and u < (x2 - x1) * (v - y1) / (y2 - y1) + x1:
            c = not c
    return c


def walls(poly, sign):
    # each edge with its unit normal in map pixels; sign 1 = to the right of the edge (y down), -1 = left
    out = b""
    for i in range(len(poly)):
        (x1, y1), (x2, y2) = px(poly[i]), px(poly[(i + 1) % len(poly)])
        length = math.hypot(x2 - x1, y2 - y1)
        nx, ny = -(y2 - y1) / length * sign, (x2 - x1) / length * sign
        out += struct.pack(">4i2f", x1, y1, x2, y2, nx, ny)
    return bytes([len(poly)]) + out


def chip(model, frame):
    return bytes([model | 0x80]) if frame == 0 else bytes([model, frame])


out = bytes([W, H, len(GATES)])
for x, y, d in GATES:
    out += struct.pack(">2hb", x, y, d)
out += struct.pack(">4i", *px(GOAL[0]), *px(GOAL[1]))
for line in (INSIDE, OUTSIDE):
    out += bytes([len(line)]) + b"".join(struct.pack(">2h", *px(p)) for p in line)
# the points go round clockwise on the screen: the infield is right of the inside edges, the outer edges have the
# course on their right too
out += walls(INSIDE, -1) + walls(OUTSIDE, 1)
for y in range(H):
    for x in range(W):
        u, v = x + 0.5, y + 0.5
        ground = COURSE if inside(OUTSIDE, u, v) and not inside(INSIDE, u, v) else GRASS
        out += bytes([1]) + chip(ground, 0)
open("data/1/10/course00.mab", "wb").write(out)


def dist(a, b):
    (x1, y1), (x2, y2) = px(a), px(b)
    return math.hypot(x2 - x1, y2 - y1)


# one lap along the inside line; gate to goal: from the gate's start line on the back straight, round the far end,
# to the goal on the home straight
lap = sum(dist(INSIDE[i], INSIDE[(i + 1) % len(INSIDE)]) for i in range(len(INSIDE)))
gate = (GATES[0][0] + 0.5, INSIDE[0][1])
to_goal = dist(gate, INSIDE[1]) + sum(dist(INSIDE[i], INSIDE[i + 1]) for i in range(1, 4)) + dist(INSIDE[4], GOAL[0])
open("data/1/11/course00.txt", "w").write("%d\n%d\n" % (lap, to_goal))
