// Stand-in for the tax organisation's invoice system: node stubs/moadian-api.js PORT KEYDIR
// The public key registered for a client id is the PEM file KEYDIR/<clientId>.pem.
// POST /send keeps the invoice under a new uid; GET /inquiry?uid= works out its verdict.
const http = require('http'), crypto = require('crypto'), fs = require('fs'), path = require('path');
const [port, keyDir] = process.argv.slice(2);
const invoices = new Map();

function verdict({ clientId, invoice, signature }) {
  const error = [], warning = [];
  const keyFile = path.join(keyDir, path.basename(String(clientId)) + '.pem');
  if (!fs.existsSync(keyFile)) {
    error.push({ code: 'CLIENT', msg: 'client id is not registered', detail: [clientId] });
  } else if (!crypto.verify('sha256', Buffer.from(invoice, 'utf8'), fs.readFileSync(keyFile), Buffer.from(signature, 'base64'))) {
    error.push({ code: 'SIGNATURE', msg: 'signature does not verify', detail: [] });
  }
  const { header, body } = JSON.parse(invoice);
  let sum = 0;
  body.forEach((line, i) => {
    sum += line.tsstam;
    if (Math.abs(line.tsstam - (line.adis + line.vam)) > 0.001) {
      error.push({ code: 'TSSTAM', msg: 'tsstam is not adis + vam', detail: ['line ' + (i + 1)] });
    }
  });
  if (Math.abs(header.tbill - sum) > 0.001) error.push({ code: 'TBILL', msg: 'tbill is not the sum of tsstam', detail: [] });
  if (!header.tinb) warning.push({ code: 'TINB', msg: 'buyer has no national id', detail: [] });
  const confirmationReferenceId = error.length ? null : crypto.randomUUID();
  return { confirmationReferenceId, error, warning };
}

http.createServer((req, res) => {
  let text = '';
  req.on('data', chunk => text += chunk);
  req.on('end', () => {
    const url = new URL(req.url, 'http://localhost');
    const reply = (status, answer) => {
      res.writeHead(status, { 'Content-Type': 'application/json' });
      res.end(JSON.stringify(answer));
    };
    if (req.method === 'POST' && url.pathname === '/send') {
      const uid = crypto.randomUUID();
      invoices.set(uid, JSON.parse(text));
      return reply(200, { uid });
    }
    const sent = invoices.get(url.searchParams.get('uid'));
    if (req.method === 'GET' && url.pathname === '/inquiry' && sent) return reply(200, verdict(sent));
    reply(404, { error: [{ code: 'NOT_FOUND', msg: 'unknown uid', detail: [] }] });
  });
}).listen(port, '127.0.0.1');
