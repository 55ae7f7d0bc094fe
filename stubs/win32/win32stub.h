/* Stand-in for the Windows DLLs: the plain tables the stand-ins read. Each table is a text file in
 * the folder that WIN32_TABLES names, one entry a line, its columns split by tabs. */
#ifndef WIN32STUB_H
#define WIN32STUB_H

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define TABLE_COLUMNS 8

/* The table's file: its name in the WIN32_TABLES folder (the working folder when unset). */
static void table_path(const char *table, char *path, size_t size)
{
    const char *dir = getenv("WIN32_TABLES");
    snprintf(path, size, "%s/%s", dir ? dir : ".", table);
}

/* Calls found(columns, count, context) for each line of the table until it returns nonzero;
 * returns that value, or 0 when no line matched or the table is missing. */
static int table_find(const char *table, int (*found)(char **columns, int count, void *context), void *context)
{
    char path[4096], line[4096];
    int result = 0;
    table_path(table, path, sizeof path);
    FILE *file = fopen(path, "r");
    if (!file)
        return 0;
    while (!result && fgets(line, sizeof line, file)) {
        char *columns[TABLE_COLUMNS];
        int count = 0;
        line[strcspn(line, "\r\n")] = 0;
        for (char *column = strtok(line, "\t"); column && count < TABLE_COLUMNS; column = strtok(NULL, "\t"))
            columns[count++] = column;
        if (count > 0)
            result = found(columns, count, context);
    }
    fclose(file);
    return result;
}

#endif
