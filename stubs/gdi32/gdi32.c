/* Stand-in for Windows' gdi32.dll, used away from Windows: DrawXORTools.dll.config maps gdi32.dll
 * to the libgdi32.so built from this file. It draws nothing. It keeps what the calls set for each
 * device context and appends one line a call to the file that GDI32_TRACE names, else to stderr. */
#include <stdio.h>
#include <stdlib.h>

typedef void *HDC, *HGDIOBJ;
typedef int BOOL;
typedef unsigned int COLORREF;
typedef struct { int x, y; } POINT;

/* A pen, or a brush; brushes come only from GetStockObject, so a brush's style is its stock number. */
typedef struct { int pen, style, width; COLORREF color; } OBJ;

/* GDI's stock objects in their order: five brushes, the null brush, then white, black and null pens. */
static OBJ stock[] = {
    {0, 0}, {0, 1}, {0, 2}, {0, 3}, {0, 4}, {0, 5},
    {1, 0, 1, 0xffffff}, {1, 0, 1, 0}, {1, 5, 1, 0}
};

typedef struct { HDC hdc; int mode; OBJ *pen, *brush; POINT pos; } DC;
static DC dcs[256];

/* The state of a device context; a new one has R2_COPYPEN, the black pen and the white brush. */
static DC *dc(HDC hdc)
{
    DC *d = dcs;
    while (d->hdc && d->hdc != hdc)
        d++;
    if (!d->hdc)
    {
        d->hdc = hdc;
        d->mode = 13;
        d->pen = &stock[7];
        d->brush = &stock[0];
    }
    return d;
}

static FILE *out(void)
{
    const char *path = getenv("GDI32_TRACE");
    FILE *f = path ? fopen(path, "a") : NULL;
    return f ? f : stderr;
}

static void done(FILE *f)
{
    fputc('\n', f);
    if (f != stderr)
        fclose(f);
}

static void put(FILE *f, OBJ *o)
{
    if (o->pen)
        fprintf(f, " pen %d %d %06x", o->style, o->width, o->color);
    else
        fprintf(f, " brush %d", o->style);
}

/* Ends a drawing call's line with the draw mode, pen and brush that it draws with. */
static void with(FILE *f, DC *d)
{
    fprintf(f, " mode %d", d->mode);
    put(f, d->pen);
    put(f, d->brush);
    done(f);
}

int SetROP2(HDC hdc, int mode)
{
    DC *d = dc(hdc);
    int old = d->mode;
    FILE *f = out();
    d->mode = mode;
    fprintf(f, "SetROP2 %p %d", hdc, mode);
    done(f);
    return old;
}

HGDIOBJ CreatePen(int style, int width, COLORREF color)
{
    OBJ *o = malloc(sizeof *o);
    FILE *f = out();
    o->pen = 1;
    o->style = style;
    o->width = width;
    o->color = color;
    fprintf(f, "CreatePen %d %d %06x", style, width, color);
    done(f);
    return o;
}

BOOL DeleteObject(HGDIOBJ obj)
{
    FILE *f = out();
    fprintf(f, "DeleteObject");
    put(f, obj);
    done(f);
    if ((OBJ *)obj < stock || (OBJ *)obj >= stock + 9)
        free(obj);
    return 1;
}

HGDIOBJ SelectObject(HDC hdc, HGDIOBJ obj)
{
    DC *d = dc(hdc);
    OBJ *o = obj, **slot = o->pen ? &d->pen : &d->brush, *old = *slot;
    FILE *f = out();
    *slot = o;
    fprintf(f, "SelectObject %p", hdc);
    put(f, o);
    done(f);
    return old;
}

HGDIOBJ GetStockObject(int i)
{
    FILE *f = out();
    fprintf(f, "GetStockObject %d", i);
    done(f);
    return &stock[i];
}

BOOL Rectangle(HDC hdc, int left, int top, int right, int bottom)
{
    FILE *f = out();
    fprintf(f, "Rectangle %p %d %d %d %d", hdc, left, top, right, bottom);
    with(f, dc(hdc));
    return 1;
}

BOOL MoveToEx(HDC hdc, int x, int y, POINT *old)
{
    DC *d = dc(hdc);
    FILE *f = out();
    if (old)
        *old = d->pos;
    d->pos.x = x;
    d->pos.y = y;
    fprintf(f, "MoveToEx %p %d %d", hdc, x, y);
    done(f);
    return 1;
}

BOOL LineTo(HDC hdc, int x, int y)
{
    DC *d = dc(hdc);
    FILE *f = out();
    fprintf(f, "LineTo %p %d %d from %d %d", hdc, x, y, d->pos.x, d->pos.y);
    with(f, d);
    d->pos.x = x;
    d->pos.y = y;
    return 1;
}

BOOL Polyline(HDC hdc, const POINT *pts, int n)
{
    FILE *f = out();
    int i;
    fprintf(f, "Polyline %p %d", hdc, n);
    for (i = 0; i < n; i++)
        fprintf(f, " %d,%d", pts[i].x, pts[i].y);
    with(f, dc(hdc));
    return 1;
}
