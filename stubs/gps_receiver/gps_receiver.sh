#!/usr/bin/env bash
# Stand-in GPS receiver (see README): a serial device, a pty that socat links as PORT, which
# SerialPort.GetPortNames lists. It writes the lines of an NMEA file, each ended with CR LF,
# over and over, pausing about a second after each $GPRMC line, and logs every byte it
# receives from the program to LOG.
# Usage: gps_receiver.sh [NMEA_FILE] [PORT] [LOG]  (defaults: sample.nmea /dev/ttyUSB0 gps_receiver.log)
set -u
here=$(cd "$(dirname "$0")" && pwd)
file=$(realpath "${1:-$here/sample.nmea}")
port=${2:-/dev/ttyUSB0}
log=$(realpath "${3:-gps_receiver.log}")

if [ "${GPS_RECEIVER_FEED:-}" = 1 ]; then
    # Run by socat: stdin is what the program sends, stdout goes to the program.
    cat <&0 >> "$log" 2>/dev/null &
    while true; do
        while IFS= read -r line || [ -n "$line" ]; do
            line=${line%$'\r'}
            printf '%s\r\n' "$line" 2>/dev/null || exit
            case $line in '$GPRMC'*) sleep 1 ;; esac
        done < "$file" || exit
    done
fi

: >> "$log"
GPS_RECEIVER_FEED=1 socat pty,link="$port",raw,echo=0 SYSTEM:"exec '$here/gps_receiver.sh' '$file' '$port' '$log'" &
trap 'kill $! 2>/dev/null; rm -f "$port"' EXIT
trap exit INT TERM HUP
while [ ! -e "$port" ]; do sleep 0.1; done
# Holding the port open keeps socat from ending the feed each time the program closes it.
exec 3<>"$port"
wait
