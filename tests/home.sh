#!/usr/bin/env bash
# Runs Home.aspx's job through the started program (bash start.sh first).
base=http://127.0.0.1:8080/Home.aspx
export PGPASSWORD=digilocker
passed=0; failed=0
check() { if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: got [$2], want [$3]"; fi; }
hash() { printf %s xxxxxxxxxx | openssl dgst -"$1" | sed 's/.* //'; }
# Encrypts as ClsCrypto decrypts, then URL-encodes the Base64 twice.
enc() { printf %s "$1" | openssl enc -aes-256-cbc -K "$(hash sha256)" -iv "$(hash md5)" -base64 -A | sed 's/+/%252B/g; s#/#%252F#g; s/=/%253D/g'; }
message() { curl -s "$base?$1" | sed -n 's:.*<span id="lblMessage">\(.*\)</span>.*:\1:p'; }
sql() { psql -h 127.0.0.1 -U digilocker -d digilocker -tAc "$1"; }
rows() { sql "SELECT count(*) FROM api_log $1"; }

before=$(rows)
location=$(curl -s -o /dev/null -w '%{http_code} %{redirect_url}' "$base?code=$(enc T0K3N-1001)&CRN=$(enc CRN1001)")
check "known pair redirects" "$(sed 's/state=[0-9a-f]\{32\}&/state=S\&/' <<< "$location")" \
    "302 https://authorize.invalid/oauth2/authorize?response_type=code&client_id=APP-1001&state=S&redirect_uri=https://app.invalid/callback"
check "a good request logs nothing" "$(rows)" "$before"

check "unknown token" "$(message "code=$(enc T0K3N-1002)&CRN=$(enc CRN1001)")" "Invalid token for this CRN."
check "missing CRN" "$(message "code=$(enc T0K3N-1001)")" "There is some techincal issue."

errors=$(rows "WHERE exception_flag = 'E'")
shown=$(message "code=$(enc T0K3N-1001)&CRN=not-base64")
check "bad ciphertext logs one row with flag E" "$(rows "WHERE exception_flag = 'E'")" $((errors + 1))
check "bad ciphertext shows the logged message" "$shown" "$(sql "SELECT exception_msg FROM api_log ORDER BY log_time DESC LIMIT 1")"

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
