/* STAND-IN for iphlpapi.dll, the Windows IP Helper library this machine lacks. GetExtendedTcpTable
 * answers with this machine's IPv4 TCP connections (/proc/net/tcp) in the MIB_TCPTABLE_OWNER_PID
 * layout, each with the process holding its socket (found through /proc/<pid>/fd). Built into
 * libiphlpapi.so by stubs/setup.sh; src/App.config maps iphlpapi.dll to it for Mono. */
#include <arpa/inet.h>
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MAX_ROWS 4096

/* MIB_TCPROW_OWNER_PID: addresses and ports in network byte order */
typedef struct
{
    unsigned state, localAddr, localPort, remoteAddr, remotePort, owningPid;
} Row;

/* MIB_TCP_STATE for each Linux TCP state (1 ESTABLISHED ... 11 CLOSING) */
static const unsigned States[12] = { 0, 5, 3, 4, 6, 7, 11, 1, 8, 10, 2, 9 };

/* Ordered as Windows sorts: local address, local port, remote address, remote port */
static int Compare(const void *a, const void *b)
{
    const Row *x = a, *y = b;
    unsigned kx[4] = { ntohl(x->localAddr), ntohs(x->localPort), ntohl(x->remoteAddr), ntohs(x->remotePort) };
    unsigned ky[4] = { ntohl(y->localAddr), ntohs(y->localPort), ntohl(y->remoteAddr), ntohs(y->remotePort) };
    for (int i = 0; i < 4; i++)
    {
        if (kx[i] != ky[i])
        {
            return kx[i] < ky[i] ? -1 : 1;
        }
    }
    return 0;
}

/* TCP_TABLE_OWNER_PID_ALL of AF_INET only */
unsigned GetExtendedTcpTable(void *table, unsigned *size, int order, unsigned af, int tableClass, unsigned reserved)
{
    Row rows[MAX_ROWS];
    unsigned long inodes[MAX_ROWS];
    char line[512], path[300], link[64];
    unsigned n = 0, la, lp, ra, rp, st;
    unsigned long inode;
    if (af != AF_INET || tableClass != 5)
    {
        return 87; /* ERROR_INVALID_PARAMETER */
    }

    FILE *tcp = fopen("/proc/net/tcp", "r");
    while (tcp && n < MAX_ROWS && fgets(line, sizeof line, tcp))
    {
        if (sscanf(line, " %*u: %x:%x %x:%x %x %*x:%*x %*x:%*x %*x %*u %*d %lu", &la, &lp, &ra, &rp, &st, &inode) != 6 || st > 11)
        {
            continue;
        }
        rows[n] = (Row){ States[st], la, htons(lp), ra, htons(rp), 0 };
        inodes[n++] = inode;
    }
    if (tcp)
    {
        fclose(tcp);
    }

    DIR *procs = opendir("/proc"), *fds;
    struct dirent *p, *f;
    while (procs && (p = readdir(procs)))
    {
        snprintf(path, sizeof path, "/proc/%s/fd", p->d_name);
        if (atoi(p->d_name) <= 0 || !(fds = opendir(path)))
        {
            continue;
        }
        while ((f = readdir(fds)))
        {
            snprintf(path, sizeof path, "/proc/%s/fd/%s", p->d_name, f->d_name);
            ssize_t len = readlink(path, link, sizeof link - 1);
            if (len <= 0 || (link[len] = 0, sscanf(link, "socket:[%lu]", &inode)) != 1)
            {
                continue;
            }
            for (unsigned i = 0; i < n; i++)
            {
                if (inodes[i] == inode)
                {
                    rows[i].owningPid = atoi(p->d_name);
                }
            }
        }
        closedir(fds);
    }
    if (procs)
    {
        closedir(procs);
    }

    if (order)
    {
        qsort(rows, n, sizeof(Row), Compare);
    }
    unsigned needed = 4 + n * sizeof(Row);
    if (table == NULL || *size < needed)
    {
        *size = needed;
        return 122; /* ERROR_INSUFFICIENT_BUFFER */
    }
    *(unsigned *)table = n;
    memcpy((char *)table + 4, rows, n * sizeof(Row));
    return 0;
}
